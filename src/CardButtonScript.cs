using UnityEngine;


/// <summary>
/// Attaches a click handler to btn when one is assigned; with no btn it does nothing.
/// </summary>
public class CardButtonScript : MonoBehaviour
{

    /// <summary>
    /// 需要监听的按钮对象
    /// </summary>
    public GameObject btn;


    // Use this for initialization
    void Start()
    {
        if (btn != null)
        {
            // Assignment replaces any click handler already on btn instead of adding to it.
            UIEventListener.Get(btn).onClick = MouseDown;
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void MouseDown(GameObject btn)
    {
        Debug.Log("ss");
    }
}
