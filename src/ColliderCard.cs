/*
 * Card view with drag and drop. Setting Value loads the atlas for the chosen card pattern and
 * derives index, color and sprite name through GameLogicHuapai. Clicks and finished drags are
 * reported through EventGameDispatcher, and a drag reports both its starting and its final parent.
 */
using UnityEngine;

public class ColliderCard : UIDragDropItem {
	private Vector3 src;
	public GameObject up;
	public GameObject down;
	
	private int _value;
	private int _index;
	private int _color;
	private int _depth;
	private string _spriteName;
	public string data;
	private Vector3 posorign;
	private GameObject goOrign;		//拖动的牌来自哪个区域

    public Vector3 Posorign
    {
        get { return posorign; }
        set { posorign = value; }
    }

	public int Value {
		get {
			return _value;
		}
		set {
            switch (Global.playerCardPatternType)
            {
                case CardPatternType.Normal:
                default:
			        // Normal and any unlisted pattern share this atlas. The down sprite gets the
			        // atlas only if it exists and is active at this moment.
			        UIAtlas atlas = (UIAtlas)Resources.Load("Prefabs/Atlas/SDR_N_Card", typeof(UIAtlas));
                    up.GetComponent<UISprite>().atlas = atlas;
                    if (null != down && down.activeSelf)
                    {
                        down.GetComponent<UISprite>().atlas = atlas;
                    }
                    break;
                case CardPatternType.Salix:
                    atlas = (UIAtlas)Resources.Load("Prefabs/Atlas/SDR_S_Card", typeof(UIAtlas));
                    up.GetComponent<UISprite>().atlas = atlas;
                    if (null != down && down.activeSelf)
                    {
                        down.GetComponent<UISprite>().atlas = atlas;
                    }
                    break;
            }

			// Index, Color and SpriteName have no setters and change only here. The down sprite's
			// name is never set by this setter.
			_value = value;
			_index = GameLogicHuapai.SwitchToCardIndex(value);
			_color = GameLogicHuapai.GetCardColor(value);
			_spriteName = GameLogicHuapai.GetCardSpriteName(value);
			up.GetComponent<UISprite>().spriteName = _spriteName;
			data = "value:" + _value + ",index:" + _index + ",color:" + _color + ",spriteName:" + _spriteName;

		}
	}

	public int Index {
		get {
			return _index;
		}
	}

	public int Color {
		get {
			return _color;
		}
	}

	public string SpriteName {
		get {
			return _spriteName;
		}
	}

    public int Depth
    {
        get { return _depth; }
        set 
        {
            _depth = value;
            // Mirrored onto the up sprite. SelectedEffect reads it to draw the highlight one layer
            // above the card.
            up.GetComponent<UISprite>().depth = value; 
        }
    }

	protected override void Start () {
		base.Start();
		// Records the local position the card has when it starts, unless it is later assigned
		// through Posorign.
		posorign = this.transform.localPosition;
	}

	protected override void Update () {
		base.Update();
	}

	void OnClick( ) {
		EventGameDispatcher.EventGameSelectCard(this.gameObject);
	}

    public void SelectedEffect()
    {
        GameObject temp = Resources.Load("Prefabs/Anims/SelectedCard") as GameObject;
        temp = NGUITools.AddChild(this.gameObject, temp);
        temp.GetComponent<UISprite>().depth = this.gameObject.GetComponent<ColliderCard>().Depth + 1;
    }

    public void UnSelectedEffect()
    {
        // An instantiated prefab takes the "(Clone)" suffix, which is the name searched for here.
        // Only the first matching child is removed.
        Transform gameObject = this.transform.FindChild("SelectedCard(Clone)");
        if (null != gameObject)
        {
            NGUITools.Destroy(gameObject.gameObject);
        }
        Resources.UnloadUnusedAssets();
    }

    protected override void OnDragDropStart()
    {
        // Remembers the starting parent before the base start may move the card under a drag
        // root, so the end event can report where the card came from and where it went.
        this.goOrign = this.transform.parent.gameObject;
        base.OnDragDropStart();
    }

	protected override void OnDragDropRelease (GameObject surface)
	{
		// Only a surface tagged GameCardGroup becomes the card's parent. Any other drop, or none,
		// leaves the parent to the base class.
		if (null != surface && "GameCardGroup" == surface.tag)
		{
			this.transform.parent = surface.transform;
		}
		base.OnDragDropRelease(surface);
	}

	protected override void OnDragDropEnd()
	{
		base.OnDragDropEnd();
		// Runs after the base end, so the reported target is the parent the card has once the drag
		// is finished.
		EventGameDispatcher.DragDropCardEndEvent(goOrign, this.transform.parent.gameObject);
	}
}
