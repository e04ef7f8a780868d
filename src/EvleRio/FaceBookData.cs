/*
 * Holds a Facebook account's ID and name, saves them to PlayerPrefs under the keys "Facebook_Id"
 * and "Facebook_Name", and derives avatar locations from the ID. Save writes the instance fields.
 * The static getters read back what an earlier Save stored, so they work without an instance.
 * Whether the account counts as bound depends only on whether ID is non-empty.
 */
using UnityEngine;
namespace EvleRio
{
	public class FaceBookData
	{
		public FaceBookData(string id,string name)
		{
			this.ID = id;
			this.Name = name;
		}

		private string Name;

		private string ID;

		public string GetName()
		{
			return Name;
		}

		public string GetID()
		{
			return ID;
		}
        /// <summary>
        /// 获取本地存储已绑定账号的ID
        /// </summary>
        /// <returns>The local FB I.</returns>
        public static string GetLocalFBID()
        {
            return PlayerPrefs.GetString("Facebook_Id");
        }
        /// <summary>
        /// 获取本地存储已绑定账号的昵称
        /// </summary>
        /// <returns></returns>
        public static string GetLocalFBName()
        {
            return PlayerPrefs.GetString("Facebook_Name");
        }
        /// <summary>
        /// 获得Facebook账号的头像地址（如果已经绑定）
        /// </summary>
        /// <returns>The avatar U.</returns>
        public string GetAvatarURL()
        {
            // Builds the Graph API large profile-picture address from ID, so it points at a real
            // account only when IsBinded is true.
            return string.Format("https://graph.facebook.com/{0}/picture?type=large",ID);
        }
        /// <summary>
        /// 下载Facebook账号头像保存在设备中的地址（如果已经绑定）
        /// </summary>
        /// <returns>The local avatar path.</returns>
        public string GetLocalAvatarPath()
        {
            // Relative file name for the downloaded avatar; for example, ID 123 gives
            // facebook/123.jpg.
            return string.Format("facebook/{0}.jpg",ID);
        }

        public void Save()
        {
            // Both keys are written together, so after a Save the static getters return a matching
            // ID and name.
            PlayerPrefs.SetString("Facebook_Id",ID);
            PlayerPrefs.SetString("Facebook_Name", Name);
        }

        /// <summary>
        /// 第一次绑定账号，则缓存数据，用于设置页面显示
        /// </summary>
        /// <param name="id">Identifier.</param>
        public void SetFaceBookID(string id)
        {
			this.ID = id;
        }

        public void SetFaceBookName(string name)
        {
            this.Name = name;
        }
        /// <summary>
        /// 判断账号是否上传（是否绑定）
        /// </summary>
        /// <returns>true if this instance is bind otherwise, <c>false</c>.</returns>
        public bool IsBinded()
        {
            // Null and empty IDs both count as unbound; any other value, even whitespace, counts
            // as bound.
            if(string.IsNullOrEmpty(ID))
            {
                return false;
            }
            return true;
        }

	}
}
