/*
 * Keeps the active buffs of one character and mirrors each buff's DataBinder into a named
 * DataBinderList that other code reads through BuffDataBinder. AddBuff resolves a BuffProperty
 * from BuffTable, lets the static ReplaceBuff policy choose which existing buffs to end and
 * whether to add a new one, and builds the new buff around a script from the static
 * CreateBuffScript factory. Update ticks every buff and drops the expired ones. Each removal path
 * calls End on a buff before dropping it.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared.UnityDebug;
using SharedEngine.Tables;
using Shared.Data;
using System;

namespace SharedEngine.Game
{
	public class BuffManager : MonoBehaviour
	{
		public delegate IBuffScript BuffScriptCreator(string name);
		/// <summary>
		/// Must be assigned before any AddBuff call; it maps a property's scriptName to the script
		/// object the buff runs.
		/// </summary>
		public static BuffScriptCreator CreateBuffScript = null;
		/// <summary>
		/// Replaceable policy: fills the list of buffs to end and returns whether the new buff
		/// should be created.
		/// </summary>
		public static BuffReplaceComparer ReplaceBuff = ReplaceBuffDefault;
		public static int MaxBuffCount = 5;
		
		private List<Buff> m_buffList = new List<Buff>();
		
		/// <summary>
		/// 변경데이터 리스트 (클라이언트 연출용) 
		/// </summary>
		private DataBinderList m_buffDataBinders = new DataBinderList("Buffs");

		/// <summary>
		/// Set through Owner before adding buffs; each new buff receives it next to the caster.
		/// </summary>
		BaseCharacter m_owner = null;
		
		
		public BaseCharacter Owner
		{
			set
			{
				m_owner = value;
			}
		}
		
		public DataBinder BuffDataBinder
		{
			get
			{
				return m_buffDataBinders.SelfDataBinder;
			}
		}
		
		public void AddBuff( BaseCharacter caster, int buffID, params int[] parameters )
		{
			BuffProperty property = BuffTable.GetProperty( buffID );
			// Resolves the id to its property name and goes through the name overload.
			AddBuff( caster, property.name, parameters );
		}
		
		public void AddBuff( BaseCharacter caster, string buffName, params int[] parameters )
		{
			Log.Error( null != CreateBuffScript, "(BuffManager.AddBUff) CreateBuffScript 가 지정되지 않앗습니다." );
			// Anything thrown below, including by the policy or the script factory, is logged at
			// Info level and swallowed, so the caller gets no signal that the add failed.
			try
			{
				BuffProperty property = BuffTable.GetProperty(buffName);
				
				// Buffs to end are collected first and removed afterwards, since the policy
				// iterates m_buffList itself.
				List<Buff> removeBuffs = new List<Buff>();
				
				bool isCreate = ReplaceBuff(m_buffList, property, ref removeBuffs);
				
				foreach(Buff removeBuff in removeBuffs) {
					removeBuff.End();
					m_buffList.Remove(removeBuff);
					m_buffDataBinders.RemoveData(removeBuff.DataBinder);
				}

				// Under the default policy, a buff whose id is already present is restarted
				// instead and isCreate is false.
				if(isCreate) {
					IBuffScript script = CreateBuffScript(property.scriptName);

					Buff buff = new Buff(caster, m_owner, property, script, parameters);
					
					buff.Begin();
					
					m_buffList.Add(buff);
					m_buffDataBinders.AddData(buff.DataBinder);
				}
			}
			catch(Exception ex)
			{
				Log.Info("Error : " + ex.Message);
			}
		}
		
		public bool HasBuff( string buffName )
		{
			Buff buff = m_buffList.Find( 
					delegate( Buff rhs )
					{
						return rhs.Property.name == buffName;
					});
			
			if( null != buff )
			{
				return true;
			}
			
			return false;
		}
		
		public bool RemoveBuff( string buffName )
		{
			// Only the first buff with this name is removed, even if several share it.
			Buff buff = m_buffList.Find( 
			delegate( Buff rhs )
			{
				return rhs.Property.name == buffName;
			});
			
			if( null != buff )
			{
				buff.End();
				
				m_buffList.Remove( buff );
				m_buffDataBinders.RemoveData(buff.DataBinder);
				
				return true;
			}
			
			return false;
		}
		
		public bool RemoveBuff( BuffComparer buffComparer )
		{
			Buff buff = m_buffList.Find( 
						delegate( Buff rhs )
						{
							return buffComparer(rhs);
						});
			
			if( null == buff )
			{
				return false;
			}
			
			buff.End();
			
			m_buffList.Remove( buff );
			m_buffDataBinders.RemoveData(buff.DataBinder);
			
			return true;
		}
		
		public int RemoveAll( BuffComparer buffComparer )
		{
			List<Buff> buffList = m_buffList.FindAll(delegate(Buff rhs) {
				return buffComparer(rhs);
			});
			
			foreach(Buff buff in buffList) {
				buff.End();
				// RemoveData gets false for each match and Notify runs once after the loop.
				m_buffDataBinders.RemoveData(buff.DataBinder, false);
			}
			
			m_buffDataBinders.Notify();
			// The comparer is evaluated again here, so it must answer as in the first pass; the
			// returned count comes from this second pass.
			return m_buffList.RemoveAll( 
				delegate( Buff rhs )
				{
					return buffComparer(rhs);
				});
		}
		
		public int RemoveAll( BuffComparer buffComparer, int count )
		{

			List<Buff> buffList = m_buffList.FindAll(delegate(Buff rhs) {
				return buffComparer(rhs);
			});
			
			int removeCount = 0;
			
			// Ends at most count matches in list order: with four matches and count 2 the first
			// two go and 2 is returned; with count 10 all four go and 4 is returned.
			for(int i=0; i<count; ++i)
			{
				if(i >= buffList.Count)
					break;
				
				buffList[i].End();
				m_buffList.Remove(buffList[i]);
				m_buffDataBinders.RemoveData(buffList[i].DataBinder, false);
				++removeCount;
			}

			m_buffDataBinders.Notify();
			return removeCount;
		}
		
		public void RemoveAll()
		{
			foreach( Buff buff in m_buffList )
			{
				buff.End();
			}
			
			m_buffList.Clear();
			m_buffDataBinders.Clear();
		}
		
		public void Update()
		{
			// All buffs update before expiry is checked, and expired ones go to a separate list so
			// m_buffList is not changed while it is enumerated.
			m_buffList.ForEach( delegate( Buff rhs ) { rhs.Update(); } );
			
			List<Buff> expireBuffs = m_buffList.FindAll( delegate( Buff rhs ) { return rhs.IsExpired(); } );
			
			foreach( Buff buff in expireBuffs )
			{
				buff.End();
				
				m_buffList.Remove( buff );
				m_buffDataBinders.RemoveData( buff.DataBinder );
			}
		}
		
		private static bool ReplaceBuffDefault( 
			List<Buff> oldBuffs, BuffProperty newBuff, ref List<Buff> removeBuffs )
		{
			bool createNewBuff = true;
			
			foreach( Buff oldbuff in oldBuffs )
			{
				// Every existing buff with the same id is reset rather than stacked; removeBuffs
				// stays empty under this policy.
				if( oldbuff.Property.id == newBuff.id )
				{
					oldbuff.Reset();
					createNewBuff = false;
				}
			}
			
			return createNewBuff;
		}
		
	}
}
