/*
 * Reports whether the machine has any network reachability at all.
 */
using UnityEngine;

public class Utils {

	public static bool isInternetConnected(){
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
