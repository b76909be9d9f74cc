/*
 * Orders UI elements by where their DataBinder sits in the given data list, e.g. indexes 2 and 5
 * compare as -1; a binder missing from the list gets index -1 and sorts first.
 */
using System;
using System.Collections.Generic;

using Shared;
using SharedEngine.UI;

using UnityEngine;

namespace SharedEngine.UI
{
	public sealed class ListBoxChildrenSorter : IComparer<UIElement> 
	{
		private List<Shared.Data.DataBinder> m_datas;
		
		public ListBoxChildrenSorter( List<Shared.Data.DataBinder> datas )
		{
			m_datas = datas;
		}
		
		public int Compare( UIElement rhs, UIElement lhs )
		{
			int rlt = m_datas.IndexOf( rhs.DataBinder );
			int llt = m_datas.IndexOf( lhs.DataBinder );
			
			if ( rlt == llt )
			{
				return 0;
			}
			else if ( rlt >= llt )
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}
	}
}
