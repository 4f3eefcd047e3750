/*
 * Saves a room number and password as integers in PlayerPrefs, clears both keys together, and
 * reads each back as a decimal string, or string.Empty when its key is absent, so an unset value
 * differs from a stored 0.
 */
using Game.Data;
using UnityEngine;

namespace Game
{
    public class LocalRoom
    {
        public const string ROOM_NUMBER = "room_number";
        public const string ROOM_PASSWORD = "room_password";

        /// <summary>
        /// Both values are stored as int, so a password of 56 reads back as "56" and leading zeros
        /// cannot be kept.
        /// </summary>
        public static void SetRoonNumber( int number , int pwd )
        {
            PlayerPrefs.SetInt( ROOM_NUMBER , number );
            PlayerPrefs.SetInt( ROOM_PASSWORD , pwd );
        }

        public static void ClearRoomNum()
        {
            PlayerPrefs.DeleteKey(ROOM_NUMBER);
            PlayerPrefs.DeleteKey(ROOM_PASSWORD);
        }

        public static string RoomNum
        {
            get
            {
                if (!PlayerPrefs.HasKey(ROOM_NUMBER))
                {
                    return string.Empty;
                }
                return PlayerPrefs.GetInt(ROOM_NUMBER).ToString();
            }
        }

        public static string RoomPwd
        {
            get
            {
                if (!PlayerPrefs.HasKey(ROOM_PASSWORD))
                {
                    return string.Empty;
                }
                return PlayerPrefs.GetInt(ROOM_PASSWORD).ToString();
            }
        }
    }
}
