/*
 * Static registry of the current user's data objects, shared across the game.
 */
using UnityEngine;
using LitJson;
namespace EvleRio
{
	public class UserData
	{
		public static IUser user;
		public static FaceBookData faceBook;
		public static IWheelData wheelData;
		public static ITimeBonusData timeBonusData;
		public static IVipData vipData;
        public static GameConf gameConf;

		public UserData ()
		{
		}

		//统一更新用户数据
		public static void UpdateData(JsonData data)
		{
			// The same payload goes to each holder in this order. faceBook and gameConf are not
			// refreshed here, and all four holders must be assigned before the call.
			user.UpdateData (data);
			wheelData.UpdateData (data);
			timeBonusData.UpdateData (data);
			vipData.UpdateData (data);
		}

	}
}
