using System;
using System.Net.NetworkInformation;
using Shared.UnityDebug;

namespace Network
{
	public class NetworkUtil
	{
		/// <summary>
		/// The first Ethernet adapter wins regardless of index. Other adapter types are only
		/// logged.
		/// </summary>
		public static void RetrieveMacAddress(int index, out byte[] macAddress)
		{
			NetworkInterface[] fNetworkInterfaceList = NetworkInterface.GetAllNetworkInterfaces();

			foreach (NetworkInterface adapter in fNetworkInterfaceList)
			{
				if (NetworkInterfaceType.Ethernet == adapter.NetworkInterfaceType)
				{
					PhysicalAddress pa = adapter.GetPhysicalAddress();
					macAddress = pa.GetAddressBytes();
					return;
				}
				else
				{
					Log.Info(String.Format("Adapter Type : {0} Desc : {1} Address : {2}", adapter.NetworkInterfaceType, adapter.Description, adapter.GetPhysicalAddress().ToString()));
				}
			}

			// Reached only when no adapter is Ethernet. An empty list yields null.
			if (null == fNetworkInterfaceList || 0 == fNetworkInterfaceList.Length)
			{
				Log.Warning("(NativeToolkitBinder.RetrieveMacAddress) 네트워크 어뎁터를 찾을 수 없습니다.");

				macAddress = null;
				return;
			}

			Log.Error((fNetworkInterfaceList.Length > index), "(NativeToolkitBinder.RetrieveMacAddress) Index값이 adapter의 개수보다 많습니다.");
			{
				// Adapter 0 is returned. index only feeds the logged check above.
				PhysicalAddress pa = fNetworkInterfaceList[0].GetPhysicalAddress();
				macAddress = pa.GetAddressBytes();
			}
		}
	}
}
