/*
 * Keeps one reachable voice button that opens the voice panel when clicked and shows a saved voice
 * setting. Awake stores the instance, and Start hooks up the click and applies the setting. A
 * value of zero hides ContralSprite and allows receiving, while any other value shows it and stops
 * receiving.
 */
using UnityEngine;
using LitJson;

public class VoiceInstence : MonoBehaviour
{


		public GameObject ContralSprite;
        private static VoiceInstence _instance;

		/// <summary>
		/// Read fresh on every access, and PlayerPrefs.GetInt gives 0 for a key never saved, so
		/// receiving is on by default.
		/// </summary>
		public static int VoiceConral {
				get {
						return PlayerPrefs.GetInt ("voice_contral");
				}
		
		}

		public bool IsReceive = true;

        public static VoiceInstence Instance
        {
            get
            {
                return _instance;
            }
        }

		//声明初始化
        void Awake()
        {
            // Instance stays null until an object wakes, and a later instance replaces an earlier
            // one.
            _instance = this;
        }
		
        // Use this for initialization
        void Start()
        {
                if (gameObject != null) {
                        UIEventListener.Get (gameObject).onClick = CallBack;
                }

				// A saved nonzero setting shows the marker and stops receiving.
				if(VoiceConral == 0)
				{
					ContralSprite.SetActive (false);
				}else
				{
					ContralSprite.SetActive (true);
					IsReceive = false;
				}
        }
		
        // Update is called once per frame
        void Update()
        {
		
        }

        private void CallBack(GameObject go)
        {
                //打开语音面板
                UIManage.Instance.ShowPanel("Prefabs/UI/Gotye/VoicePanel");
        }

		/// <summary>
		/// Decides by the value read through VoiceConral, so the new setting must already be saved
		/// in PlayerPrefs before this call.
		/// </summary>
		public void VoiceContraler(int contral)
		{
			if(VoiceConral == 0)
			{
				ContralSprite.SetActive (false);
				IsReceive = true;
			}
			else
			{
				ContralSprite.SetActive (true);
				IsReceive = false;
			}

		}

}
