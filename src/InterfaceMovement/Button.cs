/*
 * Fades this button's alpha toward full when the parent ButtonManager focuses it, half otherwise;
 * the four links name focus neighbours.
 */
using UnityEngine;

namespace InterfaceMovement
{
	public class Button : MonoBehaviour
	{
		Renderer cachedRenderer;

		public Button up;
		public Button down;
		public Button left;
		public Button right;


		void Start()
		{
			cachedRenderer = GetComponent<Renderer>();
		}


		void Update()
		{
			var focused = transform.parent.GetComponent<ButtonManager>().focusedButton == this;
			var color = cachedRenderer.material.color;
			// At 3 per second, a full fade takes about 0.17 seconds.
			color.a = Mathf.MoveTowards( color.a, focused ? 1.0f : 0.5f, Time.deltaTime * 3.0f );
			cachedRenderer.material.color = color;
		}
	}
}
