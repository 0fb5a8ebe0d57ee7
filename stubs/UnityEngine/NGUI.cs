// Stand-in for the NGUI add-on's widgets, event listener, helpers and drag-drop item (global namespace, as the
// add-on declares them). Nothing is drawn; widgets only hold the values the game sets and EngineHost.Show prints.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width { get; set; }

	public int height { get; set; }

	public int depth { get; set; }
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; }

	public UIAtlas atlas { get; set; }
}

public class UILabel : UIWidget
{
	public string text { get; set; }

	public UIFont bitmapFont { get; set; }
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UIFont : UnityEngine.Object
{
}

public class UIAtlas : UnityEngine.Object
{
}

/// <summary>Click handler holder; EngineHost.Click calls onClick.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}

public static class NGUITools
{
	/// <summary>Builds the template under parent as "Name(Clone)" at local position zero; Awake runs now.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if ((object)prefab == null || prefab.template == null) throw new ArgumentException("The Object you want to instantiate is null or not a prefab.");
		return EngineHost.Instantiate(prefab, parent);
	}

	/// <summary>Detaches a GameObject (or a Transform's GameObject) at once and destroys it at the end of the frame.</summary>
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj is Transform) obj = ((Transform)obj).gameObject;
		if (obj is GameObject && obj != null) ((GameObject)obj).transform.SetParent(null, true);
		UnityEngine.Object.Destroy(obj);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}

/// <summary>An item that can be dragged onto a surface (EngineHost.Drag). Without a container under the drop
/// point it goes back to where it started.</summary>
public class UIDragDropItem : MonoBehaviour
{
	Transform startParent;
	Vector3 startPosition;
	internal GameObject dropSurface;
	internal bool dropPending;

	protected virtual void Start()
	{
		startParent = transform.parent;
		startPosition = transform.localPosition;
	}

	/// <summary>Carries out a drag requested since the last frame.</summary>
	protected virtual void Update()
	{
		if (!dropPending) return;
		dropPending = false;
		OnDragDropStart();
		OnDragDropRelease(dropSurface);
	}

	protected virtual void OnDragDropStart()
	{
		startParent = transform.parent;
		startPosition = transform.localPosition;
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (transform.parent == startParent) transform.localPosition = startPosition;
		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd()
	{
		dropSurface = null;
	}
}
