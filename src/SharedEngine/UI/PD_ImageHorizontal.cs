/*
 * Draws a horizontally stretchable image from three atlas pieces: a fixed-width left cap, a
 * fixed-width right cap and a body filling the width between them. Initialize turns the piece
 * names into AtlasPiece objects, GetRenderInfo hands that list to PD_ImageQuads, and SetRect then
 * places each quad. GetRenderInfo must run before SetRect, since PD_ImageQuads.SetRect does
 * nothing while it holds no quads. DrawPreview draws the same layout through immediate-mode GUI,
 * looking pieces up by name on each call.
 */
using System.Collections.Generic;

using UnityEngine;
using Shared.Data;

namespace SharedEngine.UI {
	/// <summary>
	/// Panel 등에서 사용하기 위한 특수 처리가 포함된 UIImage 구현 클래스.
	/// </summary>
	public sealed class PD_ImageHorizontal : PD_ImageBase {
		/// <summary>
		/// These are the quad indices, so m_atlasPieceNames must list pieces in this order (body,
		/// left, right), because quad i takes the i-th atlas piece.
		/// </summary>
		private enum PieceIndex {
			Body	= 0,
			Left,
			Right,
			Count,
		}

		/// assignment ///
		public float			m_leftWidth;
		public float			m_rightWidth;

		private float			m_bodyWidth;
		private float			m_bodyHeight;

		/// property ///
		public float LeftWidth { set { m_leftWidth = value; } }
		public float RightWidth { set { m_rightWidth = value; } }

		/// <summary>
		/// Atlas Piece 의 이름을 저장한 List 를 바탕으로 Atlas Piece 정보를 Atlas 로부터 Retrieve 한다.
		/// </summary>
		/// <param name="parameters">Parameters.</param>
		public override void Initialize(params object[] parameters) {
			if(null == m_atlasPieces) {
				m_atlasPieces = new List<AtlasPiece>();
				for(int i = 0; i < m_atlasPieceNames.Length; ++i) {
					AtlasPiece atlasPiece = m_imageAtlas.RetrieveAtlasPiece( m_atlasPieceNames[i] );
					m_atlasPieces.Add( atlasPiece );
				}
			}
			
			// In the editor the list is cleared and refilled on every call, so changed names are
			// picked up; at runtime it is built only once.
			if( Application.isEditor ){
				m_atlasPieces.Clear();
				for(int i = 0; i < m_atlasPieceNames.Length; ++i) {
					AtlasPiece atlasPiece = m_imageAtlas.RetrieveAtlasPiece( m_atlasPieceNames[i] );
					m_atlasPieces.Add( atlasPiece );
				}
			}

		}

		public override void GetRenderInfo(PD_ImageQuads imageQuads, PD_UIElement uiElement = null) {
			imageQuads.SetAtlasPieces(m_atlasPieces);
		}

		public override void SetRect(UIRect rect, PD_ImageQuads imageQuads, PD_UIElement uiElement = null) {
			rect.RoundRect();
			
			// The body takes the width left between the caps: a width of 100 with caps of 10 and
			// 12 gives a body 78 wide at XMin + 10, and the right cap starts at XMax - 12.
			m_bodyWidth			= rect.Width - m_leftWidth - m_rightWidth;
			m_bodyHeight		= rect.Height;

			imageQuads.SetRect(
				(int)PieceIndex.Body,
				rect.XMin + m_leftWidth,
				rect.YMin,
				m_bodyWidth,
				m_bodyHeight
			);	
			
			imageQuads.SetRect(
				(int)PieceIndex.Left,
				rect.XMin,
				rect.YMin,
				m_leftWidth,
				m_bodyHeight
			);

			imageQuads.SetRect(
				(int)PieceIndex.Right,
				rect.XMax - m_rightWidth,
				rect.YMin,
				m_rightWidth,
				m_bodyHeight
			);
		}		

		///implement ///
		/// <summary>
		/// 의도대로 Rect 이미지가 표현되는지 미리 보기 함수
		/// </summary>
		/// <param name="rect"> The rectangle. </param>
		public void DrawPreview(UIRect rect) {
			// 1 바디의 길이를 구한다.
			m_bodyWidth			= rect.Width - m_leftWidth - m_rightWidth;
			m_bodyHeight		= rect.Height;

			// 2 위치에 따른 테이블 생성			
			UIRect[] positionTable = {
				new UIRect(),
				new UIRect(),
				new UIRect()
			};
			positionTable[(int)PieceIndex.Body]			= new UIRect(rect.XMin + m_leftWidth, rect.YMin, m_bodyWidth, m_bodyHeight);
			positionTable[(int)PieceIndex.Left]			= new UIRect(rect.XMin, rect.YMin, m_leftWidth, m_bodyHeight);
			positionTable[(int)PieceIndex.Right]		= new UIRect(rect.XMax - m_rightWidth, rect.YMin, m_rightWidth, m_bodyHeight);

			// 3 텍스쳐 그려주기
			for (int i = 0; i < m_atlasPieceNames.Length; ++i) {
				string atlasPieceName	= m_atlasPieceNames[i];
				AtlasPiece atlasPiece	= m_imageAtlas.RetrieveAtlasPiece( atlasPieceName );

				// A piece that can't be found stops the preview, leaving later pieces undrawn.
				if (null == atlasPiece) return;
				
				UIRect drawRect = positionTable[i];

				GUI.DrawTextureWithTexCoords(
					new Rect( drawRect.XMin, drawRect.YMin, drawRect.Width, drawRect.Height ),
					atlasPiece.material.mainTexture,
					new Rect(
						atlasPiece.uvRect.XMin,
						atlasPiece.uvRect.YMin,
						atlasPiece.uvRect.Width,
						atlasPiece.uvRect.Height
					)
				);
			}
		}
	} // class PD_ImageHorizontal
} // namespace SharedEngine.UI
