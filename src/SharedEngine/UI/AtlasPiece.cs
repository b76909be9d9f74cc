	/*
	 * Holds one atlas image region, with its vertex rect, UV rect, material, advance and flip
	 * mode. Static helpers fill four-corner quad arrays from these rects. The corner order is 0
	 * left-bottom, 1 right-bottom, 2 left-top and 3 right-top. s_triangles splits it into the
	 * triangles 0-2-1 and 1-2-3. GetVerticesByRect writes only x and y and leaves z as it was.
	 * GetUVsByRect chooses the UV corner order by flipMode.
	 */
	using System;
	
	using UnityEngine;
	
	namespace SharedEngine.UI
	{
			[Serializable]
			public class AtlasPiece
			{
				/// <summary>
				/// The static arrays are shared by every caller, so writing into them changes them
				/// for all users.
				/// </summary>
				public static int[] 	s_triangles 		= {0, 2, 1, 1, 2, 3};
				
				public static Color[] 	s_whiteColors 		= {Color.white, Color.white, Color.white, Color.white};
				
				// Rotate UV.
				public static void RotateUVCW( ref Vector2[] uvs, int count )
				{
					// Four quarter-turns return the UVs to the start, so 5 becomes 1. A negative
					// count stays negative under %, so the loop does nothing.
					count 				%= 4;
					
					for (int index = 0; index < count; ++index)
					{
						Vector2 leftBottom 		= uvs[0];
						Vector2 rightBottom 	= uvs[1];
						Vector2 leftTop 		= uvs[2];
						Vector2 rightTop 		= uvs[3];
						
						//		2	 0		->	1 3
						//		3	 1		->	0 2
						uvs[0]					= rightBottom;
						uvs[1]					= rightTop;
						uvs[2]					= leftBottom;
						uvs[3]					= leftTop;
					}
				}

				public static void GetVerticesByRect(UIRect rect, Vector3[] vertices)
				{
					vertices[0].x			= rect.XMin;
					vertices[0].y			= rect.YMin;
					
					vertices[1].x			= rect.XMax;
					vertices[1].y			= rect.YMin;
					
					vertices[2].x			= rect.XMin;
					vertices[2].y			= rect.YMax;
					
					vertices[3].x			= rect.XMax;
					vertices[3].y			= rect.YMax;
				}
				
				public UIRect				vertRect 	= new UIRect();
				
				public UIRect				uvRect		= new UIRect();

				public string				name;
				
				public Material				material;
				
				public float				advance;
				
				public FlipMode				flipMode;
				
				private AtlasPiece () { }
				
				public AtlasPiece (string name, AtlasPiece atlasImagePiece)
				{
					this.name				= name;
					
					// Values are copied into this piece's own rect objects. The material reference
					// is shared.
					this.vertRect.CopyRect 	(atlasImagePiece.vertRect);
					this.uvRect.CopyRect 	(atlasImagePiece.uvRect);
					
					this.material			= atlasImagePiece.material;
					this.advance			= atlasImagePiece.advance;
					this.flipMode			= atlasImagePiece.flipMode;
				}
				
				public AtlasPiece (string name)
				{
					this.name				= name;
				}
				
				public void GetUVsByRect(UIRect rect, ref Vector2[] uvs)
				{
					switch (flipMode) {
						
					// The v coordinates of top and bottom are swapped, which mirrors the image
					// vertically.
					case FlipMode.XSymmetric:
						uvs[0].x			= rect.XMin;
						uvs[0].y			= rect.YMax;
						
						uvs[1].x			= rect.XMax;
						uvs[1].y			= rect.YMax;
						
						uvs[2].x			= rect.XMin;
						uvs[2].y			= rect.YMin;
						
						uvs[3].x			= rect.XMax;
						uvs[3].y			= rect.YMin;
						break;
					
					case FlipMode.HalfPie:
						// Each corner takes the UV of its neighbour around the rectangle:
						// left-bottom gets left-top, right-bottom gets left-bottom, and so on.
						// This turns the image a quarter turn.
						uvs[1].x			= rect.XMin;
						uvs[1].y			= rect.YMin;
						
						uvs[3].x			= rect.XMax;
						uvs[3].y			= rect.YMin;
						
						uvs[0].x			= rect.XMin;
						uvs[0].y			= rect.YMax;
						
						uvs[2].x			= rect.XMax;
						uvs[2].y			= rect.YMax;
						break;
					
					default:
						uvs[0].x			= rect.XMin;
						uvs[0].y			= rect.YMin;
						
						uvs[1].x			= rect.XMax;
						uvs[1].y			= rect.YMin;
						
						uvs[2].x			= rect.XMin;
						uvs[2].y			= rect.YMax;
						
						uvs[3].x			= rect.XMax;
						uvs[3].y			= rect.YMax;
						break;
					}
				}
			}
	}
