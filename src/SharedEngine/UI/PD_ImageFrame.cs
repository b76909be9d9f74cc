/*
 * Nine-slice frame image: a rectangle is split into a stretched body and eight border pieces whose
 * sizes come from the four bar fields. SetRect fills the quads and GetRenderInfo hands over the
 * atlas pieces in the same index order. DrawPreview draws the same layout directly with GUI calls.
 */
using Shared.UnityDebug;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.UI
{
	public sealed class PD_ImageFrame : PD_ImageBase
	{
		/// <summary>
		/// The index order matches both the quad indices in SetRect and DrawPreview and the order
		/// of m_atlasPieceNames.
		/// </summary>
		private enum PieceIndex
		{
			Body,
			LeftBottom,
			Left,
			LeftTop,
			Top,
			RightTop,
			Right,
			RightBottom,
			Bottom,
			Count
		}

		public float topBarHeight;

		public float bottomBarHeight;

		public float leftBarWidth;

		public float rightBarWidth;

		/// <summary>
		/// Pieces are looked up once and cached. In the editor the list is always rebuilt, so edits
		/// to the atlas or the names show up. A name the atlas lacks still takes its slot, which
		/// keeps the indices aligned.
		/// </summary>
		public override void Initialize(params object[] parameters)
		{
			if (base.m_atlasPieces == null)
			{
				base.m_atlasPieces = new List<AtlasPiece>();
				for (int i = 0; i < base.m_atlasPieceNames.Length; i++)
				{
					AtlasPiece atlasPiece = base.m_imageAtlas.RetrieveAtlasPiece(base.m_atlasPieceNames[i]);
					base.m_atlasPieces.Add(atlasPiece);
				}
			}
			if (Application.isEditor)
			{
				base.m_atlasPieces.Clear();
				for (int i = 0; i < base.m_atlasPieceNames.Length; i++)
				{
					AtlasPiece atlasPiece = base.m_imageAtlas.RetrieveAtlasPiece(base.m_atlasPieceNames[i]);
					base.m_atlasPieces.Add(atlasPiece);
				}
			}
		}

		public override void SetRect(UIRect rect, PD_ImageQuads imageQuads, PD_UIElement uiElement = null)
		{
			// Bar sizes are truncated to whole units. For example, X 0 to 100 and Y 0 to 60 with
			// left and right bars of 10, a bottom bar of 8 and a top bar of 12 give x edges 0, 10,
			// 90, 100 and y edges 0, 8, 48, 60. The body is (10,8)-(90,48) and the left-bottom
			// corner is (0,0)-(10,8). Y grows upward here, so the bottom bar is added to Y.
			rect.RoundRect();
			int num = (int)rect.X;
			int num2 = (int)(rect.X + leftBarWidth);
			int num3 = (int)(rect.XMax - rightBarWidth);
			int num4 = (int)rect.XMax;
			int num5 = (int)rect.Y;
			int num6 = (int)(rect.Y + bottomBarHeight);
			int num7 = (int)(rect.YMax - topBarHeight);
			int num8 = (int)rect.YMax;
			// Each call passes the slot index, then the lower-left and upper-right corners.
			imageQuads.SetRectEach(0, num2, num6, num3, num7);
			imageQuads.SetRectEach(1, num, num5, num2, num6);
			imageQuads.SetRectEach(2, num, num6, num2, num7);
			imageQuads.SetRectEach(3, num, num7, num2, num8);
			imageQuads.SetRectEach(4, num2, num7, num3, num8);
			imageQuads.SetRectEach(5, num3, num7, num4, num8);
			imageQuads.SetRectEach(6, num3, num6, num4, num7);
			imageQuads.SetRectEach(7, num3, num5, num4, num6);
			imageQuads.SetRectEach(8, num2, num5, num3, num6);
		}

		/// <summary>
		/// Uses the list cached by Initialize, which must have run first.
		/// </summary>
		public override void GetRenderInfo(PD_ImageQuads imageQuads, PD_UIElement uiElement)
		{
			imageQuads.SetAtlasPieces(base.m_atlasPieces);
		}

		public void DrawPreview(UIRect rect)
		{
			rect.RoundRect();
			int num = (int)rect.X;
			int num2 = (int)(rect.X + leftBarWidth);
			int num3 = (int)(rect.XMax - rightBarWidth);
			int num4 = (int)rect.XMax;
			int num5 = (int)rect.Y;
			int num6 = (int)(rect.Y + bottomBarHeight);
			int num7 = (int)(rect.YMax - topBarHeight);
			int num8 = (int)rect.YMax;
			UIRect[] array = new UIRect[9]
			{
				new UIRect(),
				new UIRect(),
				new UIRect(),
				new UIRect(),
				new UIRect(),
				new UIRect(),
				new UIRect(),
				new UIRect(),
				new UIRect()
			};
			array[0].SetRect(num2, num6, num3, num7);
			array[1].SetRect(num, num5, num2, num6);
			array[2].SetRect(num, num6, num2, num7);
			array[3].SetRect(num, num7, num2, num8);
			array[4].SetRect(num2, num7, num3, num8);
			array[5].SetRect(num3, num7, num4, num8);
			array[6].SetRect(num3, num6, num4, num7);
			array[7].SetRect(num3, num5, num4, num6);
			array[8].SetRect(num2, num5, num3, num6);
			// A missing piece is skipped and leaves a gap; name i is drawn into rectangle i.
			for (int i = 0; i < base.m_atlasPieceNames.Length; i++)
			{
				string key = base.m_atlasPieceNames[i];
				AtlasPiece atlasPiece = base.m_imageAtlas.RetrieveAtlasPiece(key);
				if (atlasPiece != null)
				{
					UIRect uIRect = array[i];
					GUI.DrawTextureWithTexCoords(new Rect(uIRect.XMin, uIRect.YMin, uIRect.Width, uIRect.Height), atlasPiece.material.mainTexture, new Rect(atlasPiece.uvRect.XMin, atlasPiece.uvRect.YMin, atlasPiece.uvRect.Width, atlasPiece.uvRect.Height));
				}
			}
		}
	}
}
