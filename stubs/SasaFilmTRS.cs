// Stand-in for the camera film effect (SFGI): the renderer side is not here; the component keeps its values.
using UnityEngine;

namespace SFGI
{
	public class SasaFilmTRS : MonoBehaviour
	{
		public Vector2 postScale;
		public Vector2 translate;
	}
}
