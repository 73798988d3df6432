/*
 * Shows a frames-per-second label: Generate builds a GameObject with this component and a text
 * controller, and Update refreshes the text about once a second. sharedFont must be set before
 * Generate.
 */
using UnityEngine;

public class XFPSRenderer : MonoBehaviour
{
		public static Font sharedFont = null;

		public XCanvasTextController textController;
		int frameCount = 0;
		float dt = 0.0f;
		float updateRate = 1.0f;

		public float fps {
				get;
				private set;
		}

		public static XFPSRenderer Generate (Vector2 positionLeftTop)
		{
				GameObject gameObject = new GameObject ();
				return gameObject.AddComponent<XFPSRenderer> ().Initialize (positionLeftTop);
		}

		private XFPSRenderer Initialize (Vector2 positionLeftTop)
		{
				// Sizes scale with screen width: a 1080 pixel wide screen gives a font size of 40
				// and a box 216 by 48.
				int fontSize = (int)(Screen.width / 27f);
				Vector2 size = XVector2Helper.Create (Screen.width * 0.2f, fontSize * 1.2f);
		
				textController = XCanvasTextController.Create ();
				textController.SetFont (sharedFont);
				textController.text.alignment = TextAnchor.UpperLeft;
				textController.SetFontSize (fontSize);
				textController.SetColor (0.0f, 220.0f / 255.0f, 1.0f, 1.0f);
				// SetRect takes the box centre, so half the size is added in x and subtracted in y
				// from the given left-top corner.
				textController.SetRect (XVector2Helper.Create (positionLeftTop.x + size.x * 0.5f, positionLeftTop.y - size.y * 0.5f), size);

				UpdateFpsText ();
		
				textController.AddOutline (XColorHelper.Create (7.0f / 255.0f, 30.0f / 255.0f, 30.0f / 255.0f, 1.0f));
		
				return this;
		}

		void Awake ()
		{
				fps = 0.0f;
		}

		void Update ()
		{
				frameCount++;
				dt += Time.deltaTime;
				// Averages over at least one second: 61 frames in 1.02 s give about 59.8, and
				// subtracting the interval carries the extra 0.02 s into the next window.
				if (dt > 1.0 / updateRate) {
						fps = frameCount / dt;
						frameCount = 0;
						dt -= 1.0f / updateRate;
						UpdateFpsText ();
				}
		}

		void UpdateFpsText ()
		{
				string strPrefix = "Fps : ";
				textController.SetText (strPrefix.Append (fps.ToString ()));
		}
}
