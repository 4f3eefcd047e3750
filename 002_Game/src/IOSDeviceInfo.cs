/*
 * Declares three native iOS functions linked into the app binary, each taking no arguments and
 * returning nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSDeviceInfo {
	
	[DllImport("__Internal", EntryPoint="GetIDFA")]
	public static extern void GetIDFA();

    [DllImport("__Internal", EntryPoint = "GetIDFV")]
    public static extern void GetIDFV();

    [DllImport("__Internal", EntryPoint = "GetIP")]
    public static extern void GetIP();
}
