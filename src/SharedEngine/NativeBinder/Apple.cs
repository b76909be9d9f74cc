/*
 * Empty singleton whose private constructor blocks outside instantiation.
 */
using UnityEngine;
using Shared.Helper;

namespace SharedEngine.NativeBinder
{
	public class Apple : SingleTon<Apple>
	{
		private Apple()
		{
		}
	}
}
