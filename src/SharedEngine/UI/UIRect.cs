/*
 * A serializable float rectangle at (x, y) with a width and height, used for layout math and for
 * writing quad corners into mesh vertex and UV arrays. The Min setters move one edge while keeping
 * the opposite edge fixed, and the Max setters derive the size from the current position. Because
 * of this, Clip, InflateRect and SetRect set the Min edge before the Max edge.
 */
using System;
using UnityEngine;

namespace SharedEngine.UI
{
	#region UI Rect Structure
	[Serializable]
	public sealed class UIRect
	{
		public float					x = 0.0f;
		public float					y = 0.0f;
		public float					width = 0.0f;
		public float					height = 0.0f;

		static public UIRect Lerp(UIRect from, UIRect to, float weight)
		{
			// Mathf.Lerp clamps weight to 0..1; weight 0.5 between widths 10 and 20 gives 15.
			return new UIRect()
			{
				x = Mathf.Lerp(from.x, to.x, weight),
				y = Mathf.Lerp(from.y, to.Y, weight),
				Width = Mathf.Lerp(from.Width, to.Width, weight),
				height = Mathf.Lerp(from.Height, to.Height, weight)
			};
		}

		#region Properties
		public float X
		{
			get { return x; }
			set { x = value; }
		}

		public float Y
		{
			get { return y; }
			set { y = value; }
		}

		public float Width
		{
			get { return width; }
			// Negative sizes are clamped to 0 here, but the fields and the four-argument
			// constructor take them as given.
			set { width = Mathf.Max(0.0f, value); }
		}

		public float Height
		{
			get { return height; }
			set { height = Mathf.Max(0.0f, value); }
		}

		/// <summary>
		/// With x 10 and width 20 (XMax 30), setting XMin to 5 gives width 25, and XMax stays 30;
		/// this width is not clamped.
		/// </summary>
		public float XMin
		{
			get { return x; }
			set
			{
				// Rect xMax를 변경하지 않으면서 x를 변경하려면 width도 조정해줘야 함
				width += x - value;
				x = value;
			}
		}

		public float YMin
		{
			get { return y; }
			set
			{
				// Rect의 yMax를 유지하면서 y를 변경하려면, height도 함께 변경해줘야 한다.
				height += y - value;
				y = value;
			}
		}
		
		public float XMax
		{
			get { return x + width; }
			// Width follows from the current x and is clamped at 0: with x 10, setting XMax to 5
			// gives width 0.
			set { width = Mathf.Max(0.0f, value - x); }
		}
		
		public float YMax
		{
			get { return y + height; }
			set { height = Mathf.Max(0.0f, value - y); }
		}
		#endregion
		
		#region Interface
		public UIRect() {}

		public UIRect(UIRect uiRect)
		{
			CopyRect(uiRect);
		}
		
		public UIRect(float x, float y, float width, float height)
		{
			this.x		= x;
			this.y		= y;
			this.width	= width;
			this.height	= height;
		}
		
		public UIRect(float width, float height)
		{
			this.width	= width;
			this.height	= height;
		}

		public void SetRect(float xMin, float yMin, float xMax, float yMax)
		{
			x = xMin;
			y = yMin;
			// Set after x and y, so a max below its min yields a zero size.
			XMax = xMax;
			YMax = yMax;
		}

		public void SetRect(Rect unityRect)
		{
			XMin = unityRect.xMin;
			XMax = unityRect.xMax;
			// The engine's glyph rects run top-down with a negative height; the lower edge becomes
			// YMin whichever way the rect runs.
			YMin = Mathf.Min(unityRect.yMin, unityRect.yMax);
			YMax = Mathf.Max(unityRect.yMin, unityRect.yMax);
		}

		public void CopyRect(UIRect src)
		{
			x		= src.x;
			y		= src.y;
			width	= src.width;
			height	= src.height;
		}

		public void Translate(float x, float y)
		{
			this.x += x;
			this.y += y;
		}

        /// <summary>
        /// Edges may touch, so a rect equal to largerRect counts as enclosed.
        /// </summary>
        public bool IsEnclosed(UIRect largerRect)
        {
			if( XMin < largerRect.XMin ||
				YMin < largerRect.YMin ||
				XMax > largerRect.XMax ||
				YMax > largerRect.YMax ) 
			{
				return false;
			}

			return true;
        }

		/// <summary>
		/// The Rect contains the specified point?
		/// 해당 위치가 Rect 내에 포함되는지 체크합니다.
		/// </summary>
		/// <param name="position"> 체크하고자 하는 위치 </param>
		/// <returns></returns>
		public bool IsContains(Vector3 position)
		{
			// Points on the border count as inside, and position.z is ignored.
			if( XMin > position.x ||
				YMin > position.y ||
				XMax < position.x ||
				YMax < position.y ) 
			{
				return false;
			}

			return true;
		}
		
		public bool IsEquals(UIRect rect)
		{
			if( x != rect.x ||
				y != rect.y ||
				width != rect.width ||
				height != rect.height ) 
			{
				return false;
			}

			return true;
		}
		
		public bool IsEquals(float x, float y, float width, float height)
		{
			if( x != this.x ||
				y != this.y ||
				width != this.width ||
				height != this.height ) 
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Rounds to the nearest integer, with halves going to the even one, so 2.5 becomes 2.
		/// </summary>
		public void RoundRect()
		{
			x = Mathf.RoundToInt(x);
			y = Mathf.RoundToInt(y);
			width = Mathf.RoundToInt(width);
			height = Mathf.RoundToInt(height);
		}

        public void Reset()
        {
			x = 0.0f;
			y = 0.0f;
			width = 0.0f;
			height = 0.0f;
        }

        /// <summary>
        /// Writes the intersection into clippedRect: this 0,0,10,10 against 5,5,10,10 gives
        /// 5,5,5,5, and without overlap the Max setters clamp the size to 0.
        /// </summary>
        public void Clip(UIRect largerRect, UIRect clippedRect)
        {
			// 입력한 larger에 의해 Clip된 rect를 clippedRect로 넘겨줘야 함
            float xMin = Mathf.Max(XMin, largerRect.XMin);
			float xMax = Mathf.Min(XMax, largerRect.XMax);

			float yMin = Mathf.Max(YMin, largerRect.YMin);
			float yMax = Mathf.Min(YMax, largerRect.YMax);

			// XMin is set before XMax so the final width is xMax - xMin, whatever clippedRect held
			// before.
			clippedRect.XMin		= xMin;
			clippedRect.XMax		= xMax;
			clippedRect.YMin		= yMin;
			clippedRect.YMax		= yMax;
        }

		/// <summary>
		/// Grows this rect to the union of both; a zero-size rect at the origin still pulls the
		/// union out to 0,0.
		/// </summary>
		public void InflateRect(UIRect rect)
		{
			// 영역을 합쳐야 함
			XMin = Mathf.Min(XMin, rect.XMin);
			XMax = Mathf.Max(XMax, rect.XMax);

			YMin = Mathf.Min(YMin, rect.YMin);
			YMax = Mathf.Max(YMax, rect.YMax);
		}

        /// <summary>
        /// Grows every side by value, or shrinks them for a negative value: 10,10,20,20 expanded by
        /// 2 becomes 8,8,24,24, with no clamp on the size.
        /// </summary>
        public void Expand(float value)
        {
			x		-= value;
			y		-= value;
			width	+= value * 2.0f;
			height	+= value * 2.0f;
        }

		/// <summary>
		/// Truncates toward zero instead of rounding, so 1.7 and -1.7 become 1 and -1.
		/// </summary>
		public void ClampInt()
		{
			x = (int)x;
			y = (int)y;
			width = (int)width;
			height = (int)height;
        }

		/// <summary>
		/// Writes only x and y of four entries from startIdx, in the order min-min, max-min,
		/// min-max, max-max; startIdx + 3 must be inside the array.
		/// </summary>
		public void GetVertices(ref Vector3[] vertices, int startIdx)
		{
			Shared.UnityDebug.Log.Error(null != vertices, "Vertices의 값이 null입니다.");
			Shared.UnityDebug.Log.Error(startIdx + 3 < vertices.Length, "Vertices의 길이 {0}, StartIdx : {1} 이상한데..?", vertices.Length, startIdx);

			vertices[startIdx			].x = XMin;
			vertices[startIdx			].y = YMin;
			
			vertices[startIdx + 1		].x = XMax;
			vertices[startIdx + 1		].y = YMin;
			
			vertices[startIdx + 2		].x = XMin;
			vertices[startIdx + 2		].y = YMax;
			
			vertices[startIdx + 3		].x = XMax;
			vertices[startIdx + 3		].y = YMax;
        }

		public void GetUVs(ref Vector2[] uvs, int startIdx, FlipMode flipMode)
		{
			Shared.UnityDebug.Log.Error(null != uvs, "uvs의 값이 null입니다.");
			Shared.UnityDebug.Log.Error(startIdx + 3 < uvs.Length, "uvs의 길이 {0}, StartIdx : {1} 이상한데..?", uvs.Length, startIdx);

			switch( flipMode )
			{
				// Swaps the y values of the default mapping, mirroring the image between top and
				// bottom.
				case FlipMode.XSymmetric :
					uvs[startIdx			].x = XMin;
					uvs[startIdx			].y = YMax;

					uvs[startIdx + 1		].x = XMax;
					uvs[startIdx + 1		].y = YMax;

					uvs[startIdx + 2		].x = XMin;
					uvs[startIdx + 2		].y = YMin;

					uvs[startIdx + 3		].x = XMax;
					uvs[startIdx + 3		].y = YMin;
					break;

				// Shifts the corners one step around the quad, turning the image a quarter turn so
				// its YMax edge lands on the vertices' XMin side.
				case FlipMode.HalfPie :
					uvs[startIdx + 1		].x = XMin;
					uvs[startIdx + 1		].y = YMin;

					uvs[startIdx + 3		].x = XMax;
					uvs[startIdx + 3		].y = YMin;

					uvs[startIdx			].x = XMin;
					uvs[startIdx			].y = YMax;

					uvs[startIdx + 2		].x = XMax;
					uvs[startIdx + 2		].y = YMax;
					break;

				// Same corner order as GetVertices, so each vertex gets the UV of the matching
				// corner.
				default :
					uvs[startIdx			].x = XMin;
					uvs[startIdx			].y = YMin;

					uvs[startIdx + 1		].x = XMax;
					uvs[startIdx + 1		].y = YMin;

					uvs[startIdx + 2		].x = XMin;
					uvs[startIdx + 2		].y = YMax;

					uvs[startIdx + 3		].x = XMax;
					uvs[startIdx + 3		].y = YMax;
					break;
			}
			
        }
		#endregion

		public override string ToString()
		{
			return string.Format(
				"xMin : {0} yMin : {1} xMax : {2} yMax : {3} width : {4} height : {5}",
				XMin, YMin, XMax, YMax, width, height);
		}
	}
	#endregion
}
