using UnityEngine;
using System.Collections;

public class PinScript : MonoBehaviour
{
	// ピン番号 (0-9 = 1番-10番).
	public		int			id				= 0;

	// ピンク／ゴールドのピン.
	public		bool		pinkFlag		= false;
	public		bool		goldFlag		= false;

	// Tipped further than this (degrees) counts as down.
	public		float		fallAngle		= 30.0f;

	/// <summary>
	/// Down when tipped past fallAngle or dropped well below the deck.
	/// </summary>
	public bool IsFall()
	{
		if ( Vector3.Dot( transform.up, Vector3.up ) < Mathf.Cos( fallAngle * Mathf.Deg2Rad ) )
		{
			return true;
		}
		return transform.localPosition.y < ConstantValues.Pin.StanbyPosY - 0.05f;
	}

	public void SetColor( bool pink, bool gold )
	{
		pinkFlag = pink;
		goldFlag = gold;

		Renderer pinRenderer = GetComponent<Renderer>();
		if ( pinRenderer )
		{
			// Gold wins over pink.
			if ( gold )
			{
				pinRenderer.material.color = new Color( 1.0f, 0.84f, 0.0f );
			}
			else if ( pink )
			{
				pinRenderer.material.color = new Color( 1.0f, 0.5f, 0.7f );
			}
			else
			{
				pinRenderer.material.color = Color.white;
			}
		}
	}
}
