/*
 * Implements IDataStatistics without any analytics backend. Each callback only writes its name and
 * arguments to the Unity log under a data_statistics prefix, so callers can use the interface and
 * no event data leaves the device.
 */
using UnityEngine;

namespace SDK
{
	public class DataStatisticsEmptyImpl : IDataStatistics {

		#region IDataStatistics implementation
		public void Initialize ()
		{
			Debug.Log ("data_statistics Initilize");
		}
		public void OnLogin (string account)
		{
			Debug.Log ("data_statistics OnLogin:" + account);
		}
		public void OnRegister (string account)
		{
			Debug.Log ("data_statistics OnRegister:" + account);
		}
		public void OnCreateRole (string name)
		{
			Debug.Log ("data_statistics OnCreateRole:" + name);
		}
		/// <summary>
		/// The fields are tab-separated after the account, in this order: orderId, amount,
		/// currencyType, payType, otherParam.
		/// </summary>
		public void OnPay (string account, string orderId, int amount, string currencyType, string payType, string other_param)
		{
			Debug.Log ("data_statistics OnPay:" + account + 
				"\torderId:" + orderId +
				"\tamount:" + amount + 
				"\tcurrencyType:" + currencyType + 
				"\tpayType:" + payType + 
				"\totherParam:" + other_param);
		}

		/// <summary>
		/// Logs under the same OnPay label as OnPay and adds itemId and itemCount after otherParam.
		/// Only those extra fields tell the two calls apart in the log.
		/// </summary>
		public void OnPayWithItem (string account, string orderId, int amount, string currencyType, string payType, string itemId, int itemCount, string other_param)
		{
			Debug.Log ("data_statistics OnPay:" + account + 
				"\torderId:" + orderId +
				"\tamount:" + amount + 
				"\tcurrencyType:" + currencyType + 
				"\tpayType:" + payType + 
				"\totherParam:" + other_param+
				"\titemId:" + itemId+
				"\titemCount:" + itemCount);
		}

		/// <summary>
		/// The ten custom events take no arguments, and each one logs only its own event name.
		/// </summary>
		public void OnCustEvent1 ()
		{
			Debug.Log ("data_statistics OnCustEvent1");
		}
		public void OnCustEvent2 ()
		{
			Debug.Log ("data_statistics OnCustEvent2");
		}
		public void OnCustEvent3 ()
		{
			Debug.Log ("data_statistics OnCustEvent3");
		}
		public void OnCustEvent4 ()
		{
			Debug.Log ("data_statistics OnCustEvent4");
		}
		public void OnCustEvent5 ()
		{
			Debug.Log ("data_statistics OnCustEvent5");
		}
		public void OnCustEvent6 ()
		{
			Debug.Log ("data_statistics OnCustEvent6");
		}
		public void OnCustEvent7 ()
		{
			Debug.Log ("data_statistics OnCustEvent7");
		}
		public void OnCustEvent8 ()
		{
			Debug.Log ("data_statistics OnCustEvent8");
		}
		public void OnCustEvent9 ()
		{
			Debug.Log ("data_statistics OnCustEvent9");
		}
		public void OnCustEvent10 ()
		{
			Debug.Log ("data_statistics OnCustEvent10");
		}
		#endregion
	}
}
