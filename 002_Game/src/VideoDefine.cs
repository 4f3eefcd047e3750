/*
 * Holds fixed rotations for displaying video, one getter per case. Each getter builds a new
 * quaternion from Euler angles. DEFAULT_ROTTATION and IOS_ROTATION are both 180 degrees about X,
 * ANDROID_ROTATION is 90 about Z, and ANDROID_FACEU_ROTATION is 180 about Y.
 */
using UnityEngine;
 

public class VideoDefine
{

	public static Quaternion DEFAULT_ROTTATION
	{
		get 
		{
			return Quaternion.Euler(new Vector3(180,0,0));
		}
	}

    public static Quaternion ANDROID_FACEU_ROTATION
    {
        get
        {
            return Quaternion.Euler(new Vector3(0, 180, 0));
        }
    }

    public static Quaternion ANDROID_ROTATION
	{
		get
		{
			return Quaternion.Euler(new Vector3(0, 0, 90));
		}
	}

	public static Quaternion IOS_ROTATION
	{
		get
		{
            return Quaternion.Euler(new Vector3(180, 0, 0));
		}
	}

   

}
