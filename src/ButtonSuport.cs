/*
 * Sends button events up the hierarchy and provides static helpers for UI lookup, touch filtering,
 * visibility and button sound volume. OnClick and OnActivate each walk up the ancestors: every one
 * tagged "UI Root" is sent a message and the walk continues, and the first one tagged "Scene Root"
 * is sent it and ends the walk.
 */
using UnityEngine;

public class ButtonSuport : MonoBehaviour
{
	/// <summary>
	/// Payload of the OnActivate message: the button object's name and its new state.
	/// </summary>
	public struct Activate
	{
		public string name;
		public bool isActive;
	};

	// Use this for initialization
	void Start ()
	{
	
	}

	void OnClick()
	{
		// 親（一階層目がUI Rootの時
		for ( Transform parent = transform.parent; parent != null; parent = parent.parent )
		{
			if ( parent.tag == "UI Root" && parent.gameObject != null )
			{
				// DontRequireReceiver means an ancestor without a handler raises no error.
				parent.gameObject.SendMessage( "OnButtonClicked", this.name, SendMessageOptions.DontRequireReceiver );
			}

			else if ( parent.tag == "Scene Root" && parent.gameObject != null )
			{
				parent.gameObject.SendMessage( "OnButtonClicked", this.name, SendMessageOptions.DontRequireReceiver );
				break;
			}
		}
	}

	void OnActivate( bool isActive )
	{
		// 親（一階層目がUI Rootの時
		for ( Transform parent = transform.parent; parent != null; parent = parent.parent )
		{
			if ( parent.tag == "UI Root" && parent.gameObject != null )
			{
				Activate activate;
				activate.name		= name;
				activate.isActive	= isActive;
				parent.gameObject.SendMessage( "OnActivate", activate, SendMessageOptions.DontRequireReceiver );
			}

			else if ( parent.tag == "Scene Root" && parent.gameObject != null )
			{
				Activate activate;
				activate.name		= name;
				activate.isActive	= isActive;
				parent.gameObject.SendMessage( "OnActivate", activate, SendMessageOptions.DontRequireReceiver );
				break;
			}
		}
	}

	public static Type GetUI<Type>( GameObject parentObject, string targetName ) where Type : MonoBehaviour
	{
		// GetComponentsInChildren includes parentObject itself and, by default, only active
		// objects; the first one whose name matches is returned, otherwise null.
		Type[] ui = parentObject.GetComponentsInChildren<Type>();
		foreach ( Type element in ui )
		{
			if ( element == null || element.name == null )
			{
				continue;
			}

			if ( element.name == targetName)
			{
				return element;
			}
		}
		return null;
	}

	public static bool IsTouchHit( GameObject targetObject )
	{
		if ( targetObject == null )
		{
			return false;
		}

		Transform parent = targetObject.transform;
		// Returns false when the target has no "Scene Root" ancestor.
		for ( ; parent != null; parent = parent.parent )
		{
			if ( parent.tag == "Scene Root" && parent.gameObject != null )
			{
				break;
			}
		}
		if ( parent == null )
		{
			return false;
		}



		// Only exactly one touch is checked; any other touch count returns false.
		if( Input.touchCount == 1 )
		{
			RaycastHit2D[] hit2D = Physics2D.RaycastAll( Input.mousePosition, Vector2.up );
			foreach ( RaycastHit2D raycastHit in hit2D )
			{
				if ( raycastHit.collider.name == "AdArea" )
				{
					return true;
				}
			}


			// UI Cameraすべてにたいして
			UICamera[] cameras = parent.GetComponentsInChildren<UICamera>();
			foreach ( UICamera camera in cameras )
			{
				if ( camera == null )
				{
					continue;
				}

				Camera cameraObject = camera.GetComponent<Camera>();
				if ( cameraObject == null )
				{
					continue;
				}

				Ray ray = cameraObject.ScreenPointToRay(Input.mousePosition);

				bool badgeFlag = false;
				bool other2dObjectFlag = false;
				// Each UI camera's 3D ray returns true for AdArea or for any hit outside a "Score
				// Panel" subtree. Inside a panel, true only when the same ray hits both
				// scoreCollider and another panel object.
				RaycastHit[] raycastHits = Physics.RaycastAll( ray.origin, ray.direction, float.PositiveInfinity );
				foreach ( RaycastHit raycastHit in raycastHits )
				{
					// 広告ウィンドウタッチは除外
					if ( raycastHit.collider.name == "AdArea" )
					{
						return true;
					}

					// 2Dオブジェクトが描画されているので
					// 2Dをセットした時は内容見て判定するよう変更
					Transform 	parentInCheck = raycastHit.collider.transform;
					for ( ; parentInCheck != null; parentInCheck = parentInCheck.parent )
					{
						if ( parentInCheck.name == "Score Panel" )
						{
							break;
						}
					}
					if ( parentInCheck != null )
					{
						if ( raycastHit.collider.name == "scoreCollider" )
						{
							badgeFlag = true;
						}
						else
						{
							other2dObjectFlag = true;
						}
					}
					else
					{
						return true;
					}
				}
				if ( badgeFlag && other2dObjectFlag )
				{
					return true;
				}
			}
		}

		return false;
	}

	public static void SetUIActive( GameObject targetObject, bool flag )
	{
		UIRoot childRoot = targetObject.GetComponentInChildren<UIRoot>();
		// Only direct children of the first UIRoot found are toggled, and only those whose
		// activeInHierarchy differs from flag.
		if ( childRoot != null && childRoot.transform.childCount > 0 )
		{
			for ( int i = 0; i < childRoot.transform.childCount; i++ )
			{
				if ( childRoot.transform.GetChild( i ).gameObject.activeInHierarchy != flag )
				{
					childRoot.transform.GetChild( i ).gameObject.SetActive( flag );
				}
			}
		}
	}

	// SEの音量を設定.
	public static void SetSEVolume(float value)
	{
		// FindObjectsOfType returns only active objects, so inactive buttons keep their old
		// volume.
		UIButtonSound[] buttonSoundList = (UIButtonSound[])FindObjectsOfType( typeof(UIButtonSound) );
		foreach ( UIButtonSound buttonSound in buttonSoundList )
		{
			buttonSound.volume = value;
		}
	}
}
