/*
 * Keeps a list of typed slots, each bound to a bone of the required BoneBase, and moves Parts
 * objects in and out of them. AddPartsSlot creates or rebinds slots and must run before parts are
 * attached, because attaching looks its slot up by type. Attaching and detaching reparent the
 * part's transform while keeping its local position, rotation and scale, and hand back the part
 * that left the slot. The remaining methods forward visibility, fade and outline calls to every
 * occupied slot.
 */
using System;
using System.Collections.Generic;
using Shared.UnityDebug;
using SharedEngine.Tables;
using UnityEngine;

namespace SharedEngine.Game
{
	[Serializable]
	public class PartsSlot
	{
		public SlotType	slotType;		// パーツスロットの種類。スロットを5つ用意したので、手・足というよりかは
											// スロットで何かをくっつけるなら、これを使えようにと思っています。
		public Transform bone;			// パーツスロットで使用するボーンデータ
		public Parts attachedParts;		// スロットに装着しているパーツ

	}
	
	/// <summary>
	/// パーツをプレイヤーボーンに装着するシステム
	/// </summary>
    [RequireComponent(typeof(BoneBase))]
	[AddComponentMenu("CalsaNex/Bone/PartsSystem")]
    public sealed class PartsSystem : MonoBehaviour
    {
		public BoneBase	 m_boneBase = null;					// プレイヤーボーン
		/// <summary>
		/// Searched linearly with List.Find, so the first slot of a given type is the one used.
		/// </summary>
		public List<PartsSlot> m_partsSlots = new List<PartsSlot>();	// パーツスロットリスト
		
		public BoneBase BoneBase
		{
			get{ return m_boneBase;	}
			set{ m_boneBase = value; }
		}
		
		public List<PartsSlot> PartsSlots
		{
			get{ return m_partsSlots; }
		}
		
		/// <summary>
		/// プレイヤーボーンにパーツスロットを対応させる
		/// </summary>
		public void AddPartsSlot(PartsSlotProperty partsSlotProperty)
		{
			// Without a BoneBase no bone can be resolved, so the call only logs a warning and
			// leaves the slot list unchanged.
			if( null == m_boneBase ) 
			{
				Log.Warning("BoneBase isn't assigned..!");
				return;
			}

			PartsSlot partsSlot = m_partsSlots.Find((PartsSlot rhs)=> {
				if( rhs.slotType == partsSlotProperty.slotType )
					return true;
				return false;
			});

			// An existing slot of the same type is rebound to the new bone and keeps its attached
			// part; otherwise a new empty slot is appended.
			if( null != partsSlot ) 
			{
				partsSlot.bone = m_boneBase.FindBone(partsSlotProperty.bone);
			}
			else 
			{
				partsSlot = new PartsSlot();
				partsSlot.slotType = partsSlotProperty.slotType;
				partsSlot.bone = m_boneBase.FindBone(partsSlotProperty.bone);
				m_partsSlots.Add(partsSlot);                
			}
		}
		
		/// <summary>
		/// パーツを対応付けた骨に結びつく, しかも過去装着したパーツを返還する
		/// </summary>
		public Parts AttachParts(Parts parts, bool isSub = false)
		{
			Log.Error(null != parts, "(PartsSystem.AttachParts) parts is null..!");
			
			// isSub selects the part's alternative slot type, so one part can be attached through
			// either of two slots.
			SlotType slotType = parts.m_slotToAttach;
			if( isSub )
				slotType = parts.m_subSlotToAttach;
			
            PartsSlot partsSlot = m_partsSlots.Find( (PartsSlot rhs)=> {
                if( rhs.slotType == slotType)
                    return true;
                return false;
            });

			Log.Error( null != partsSlot, 
				string.Format("(PartsSystem.AttachParts) PartsSlot of {0} is null. SlotType: {1}", name, slotType) );

			// 装着情報を記憶しておく
			Vector3 pos = parts.transform.localPosition;
			Quaternion q = parts.transform.localRotation;
			Vector3 scale = parts.transform.localScale;
            
			// 身体に身に着ける物一覧のターゲットをプレイヤーにする（装着）
			BoneNames boneNames = parts.GetComponent<BoneNames>();
			// Parts carrying BoneNames are parented to this object and handed to
			// BoneBase.ConnectBone; all others hang directly off the slot's bone.
			if( null != boneNames ) {
				parts.transform.parent = this.transform;
				m_boneBase.ConnectBone( parts.gameObject );
			} else {
				parts.transform.parent = partsSlot.bone;
			}

			// 装着情報を戻す
			parts.transform.localPosition = pos;
			parts.transform.localRotation = q;
			parts.transform.localScale = scale;

			// 装着したパーツのレイヤーをこのオブジェクトに合わせる
			parts.gameObject.layer = this.gameObject.layer;
			// 返還パーツを記憶する
			Parts retuenedParts = partsSlot.attachedParts;
			// パーツを装着する
			partsSlot.attachedParts = parts;
			

			return retuenedParts;
		}
		
		/// <summary>
		/// パーツを装着しているスロットから装着パーツを外す
		/// </summary>
		public Parts DetachParts(SlotType slotType)
		{
			// 取り外すスロットを検索
            PartsSlot partsSlot = m_partsSlots.Find( (PartsSlot rhs)=> {
                if( rhs.slotType == slotType)
                    return true;
                return false;
            });

			Log.Error(null != partsSlot, 
				String.Format("(PartsSystem.DetachParts) PartsSlot of {0} is null. SlotType: {1}", name, slotType) );
			// パーツを外す
			Parts returnedParts = partsSlot.attachedParts;
			partsSlot.attachedParts = null;

			// パーツを装着していない場合は以下の処理を行わない。
			if( null == returnedParts )
				return null;
			
			// 外す前の装着情報を取得
			Vector3 pos = returnedParts.transform.localPosition;
			Quaternion q = returnedParts.transform.localRotation;
			Vector3 scale = returnedParts.transform.localScale;			

			// 装着をオフにするとワールド空間そのままで取り外すため、装着外し後座標等をオフセットとして加算。
			returnedParts.transform.parent = null;
			// Example: a part at local position (0, 1, 0) under a bone ends up at world position
			// (0, 1, 0) once it has no parent.
			returnedParts.transform.localPosition = pos;
			returnedParts.transform.localRotation = q;
			returnedParts.transform.localScale = scale;
			
			return returnedParts;
		}
		
		/// <summary>
		/// パーツを装着しているスロットから装着パーツを外す
		/// </summary>
		public Parts DetachParts(Parts parts)
		{
			// 取り外すスロットを検索
            PartsSlot partsSlot = m_partsSlots.Find( (PartsSlot rhs)=> {
                // Matches by reference, so a part that sits in no slot yields null and is not
                // reparented.
                if( rhs.attachedParts == parts )
                    return true;
                return false;
            });

			// 該当スロットがなかったら処理を行わない
			if( null == partsSlot )
				return null;
			
			partsSlot.attachedParts = null;
			
			// 外す前の装着情報を取得
			Vector3 pos = parts.transform.localPosition;
			Quaternion q = parts.transform.localRotation;
			Vector3 scale = parts.transform.localScale;			
			 
			// 装着をオフにするとワールド空間そのままで取り外すため、装着外し後座標等をオフセットとして加算。
			parts.transform.parent = null;
			parts.transform.localPosition = pos;
			parts.transform.localRotation = q;
			parts.transform.localScale = scale;
			
			return parts;
		}
		
		/// <summary>
		/// 該当スロットにパーツが装着しているかどうか
		/// </summary>
		public bool IsExistParts(SlotType slotType)
		{
			PartsSlot partsSlot = m_partsSlots.Find( (PartsSlot rhs)=> {
                if( rhs.slotType == slotType ) 
                    return true;
                return false;
            });
			
			if( null == partsSlot )
				return false;

			if( null == partsSlot.attachedParts )
				return false;
			
			return true;
		}
		
		/// <summary>
		/// 指定スロットから装着しているパーツを取得
		/// </summary>
		public Parts GetParts(SlotType slotType)
		{
			PartsSlot partsSlot = m_partsSlots.Find( (PartsSlot rhs)=> {
                if( rhs.slotType == slotType ) 
                    return true;
                return false;
            });
			
			if( null == partsSlot )
				return null;
			
			return partsSlot.attachedParts;
		}
		
		/// <summary>
		/// 装着する全てのパーツを返す
		/// </summary>
		public Parts[] DetachAllParts()
		{
			// 取り外した全てのパーツ
			List<Parts> detachedList = new List<Parts>();
			
			// Unlike the single-part detach methods, this only clears the slot records and leaves
			// each part's parent and transform untouched.
			foreach( PartsSlot slot in m_partsSlots )
			{
				// パーツが装着していない場合
				if( null == slot.attachedParts )
					continue;

				// 取り外したパーツをリストへ
				detachedList.Add(slot.attachedParts);
				slot.attachedParts = null;
			}
			
			return detachedList.ToArray();
		}
		
		/// <summary>
		/// 機体を表示・非表示にする
		/// </summary>
		public void SetVisible(bool isVisible)
		{
			foreach( PartsSlot slot in m_partsSlots )
			{
				// パーツが装着していない場合
				if( null == slot.attachedParts )
					continue;

				// Only the renderer on each part's own GameObject is toggled.
				slot.attachedParts.renderer.enabled = isVisible;
			}
		}
		
		public void FadeIn()
		{
			foreach( PartsSlot slot in m_partsSlots )
			{
				// パーツが装着していない場合
				if( null == slot.attachedParts )
					continue;

				// Every occupied slot's part gets the same fixed 4.0 argument; FadeOut below
				// passes the same value.
				slot.attachedParts.FadeIn(4.0f);
			}			
		}
		
		public void FadeOut()
		{
			foreach( PartsSlot slot in m_partsSlots )
			{
				// パーツが装着していない場合
				if( null == slot.attachedParts )
					continue;

				slot.attachedParts.FadeOut(4.0f);
			}			
		}
		
		public void ResetFade()
		{
			foreach( PartsSlot slot in m_partsSlots )
			{
				// パーツが装着していない場合
				if( null == slot.attachedParts )
					continue;

				slot.attachedParts.ResetFade();
			}	
		}
		
		/// <summary>
		/// アウトラインを気持ち程度に出す（ロックオンしやすくするため）
		/// </summary>
		public void SetOutline( bool isAnim, WrapMode wrapMode, Color from, Color to )
		{
			foreach( PartsSlot slot in m_partsSlots )
			{
				// パーツが装着していない場合
				if( null == slot.attachedParts )
					continue;

				// The animation flag, wrap mode and from/to colours are forwarded unchanged to
				// each attached part.
				slot.attachedParts.SetOutline(isAnim, wrapMode, from, to);
			}
		}
		
		public void ResetOutline( )
		{
			foreach( PartsSlot slot in m_partsSlots )
			{
				// パーツが装着していない場合
				if( null == slot.attachedParts )
					continue;

				slot.attachedParts.ResetOutline();
			}
		}
    }
}
