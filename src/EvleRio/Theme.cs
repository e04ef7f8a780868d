/*
 * Describes one slot theme from the lobby list and derives its icon name, resource paths and
 * readiness checks. Names containing VIP are cut back to their base name for every resource
 * lookup, so a VIP theme and its base theme share assets. Versioned paths come from
 * ThemeResourcesVersionManager, keyed by the lowercased base name. Orientation is resolved once in
 * the constructor, and the static CurrentThemeName is shared by all instances.
 */
using UnityEngine;
using TalviVan;
using System.Collections.Generic;
using System;
using CalneTia;
using LitJson;
namespace EvleRio
{
	public class Theme
	{
		private static string currentThemeName;

		public Theme (int id, string name, string tag, int unlockLevel,string iconType, string playingName,JsonData jackpotData,int coming,string gametype)
		{
			this.Id = id;
			this.Name = name;
			this.Tag = tag;
			this.UnlockLevel = unlockLevel;
			this.IconType = iconType;
			this.PlayingName = playingName;
            // Null or empty jackpot data leaves LobbyJackpotInfo null.
            this.LobbyJackpotInfo = GetJackpotInfo(jackpotData);
            this.Coming = coming;
            this.gameType = gametype;
            // Uses the base name, so a VIP variant gets the same orientation as its base theme.
            this.orientation = ThemeOrientationHelper.GetThemeOrientation(this.GetThemeNameNotVIP());
		}

		public static string CurrentThemeName
		{
			get { return currentThemeName; }
			set { currentThemeName = value; }
		}
        
        public int Id { get; private set; }

		public string Name { get; private set; }

		public string Tag { get; private set; }

		public int UnlockLevel { get; private set; }

        public int Coming { get; private set; }

		public string IconType { get; set; }

		public string PlayingName { get; private set; }

		public bool IsFixing { get; private set; }

        public string gameType { get; private set; }

        public LobbyJackpotInfo LobbyJackpotInfo { get; private set; }

        public LobbyJackpotData LobbyJackpotData { get; private set; }

        public Orientation orientation { get; private set; }

        public void SetLobbyJackpotData(LobbyJackpotData lobbyJackpotData)
        {
            this.LobbyJackpotData = lobbyJackpotData;
        }

        public LobbyJackpotInfo GetJackpotInfo(JsonData jackpotData)
        {
            if(jackpotData == null || jackpotData.Count < 1)
            {
                return null;
            }
            return new LobbyJackpotInfo(jackpotData);
        }

		public string GetIconName()
		{
            string currentThemeName;
            // Same cut as GetThemeNameNotVIP; for example, "BuffaloVIP" with IconType "big" gives
            // "icons__buffalo_big".
            if (Name.Contains("VIP"))
            {
                currentThemeName = Name.Remove(Name.LastIndexOf("V"));
            }
            else
            {
                currentThemeName = this.Name;
            }
            return "icons__" + currentThemeName.ToLower() + "_" + IconType;
        }

        public string GetResourceVersionName()
        {
			// Appends the version straight after the name with no separator, the same form as
			// GetLocalPath; IsResourceReady depends on this form.
			return GetResourceName() + ThemeResourcesVersionManager.GetThemeResourcesVersion(GetThemeNameNotVIP().ToLower());
		}

        public string GetDownLoadPath()
        {
            string version = ThemeResourcesVersionManager.GetThemeResourcesVersion(GetThemeNameNotVIP().ToLower());
            if(string.IsNullOrEmpty(version))
            {
                // An unversioned theme downloads from base + "slots/" + name; with version "2",
                // "BuffaloVIP" gives base + "slots/2/buffalo".
                return GameConfig.GetResourcePath() + "slots/" + GetThemeNameNotVIP().ToLower();
            }else
            {
                return GameConfig.GetResourcePath() + "slots/" + version + "/" + GetThemeNameNotVIP().ToLower();
            }
        }

        public string GetLocalPath()
        {
            string version = ThemeResourcesVersionManager.GetThemeResourcesVersion(GetThemeNameNotVIP().ToLower());
            // Here the version follows the name instead, so version "2" gives "slots/buffalo2".
            return  "slots/" + GetThemeNameNotVIP().ToLower() + version;
        }

        public string GetResourceName()
        {
            return "slots/" + GetThemeNameNotVIP().ToLower();
        }

		public string GetThemeNameNotVIP()
		{
            string themeName;
			if(Name.Contains("VIP"))
			{
			    // Cuts from the last capital V onward, so "BuffaloVIP" becomes "Buffalo".
			    themeName = Name.Remove(Name.LastIndexOf("V"));
            }else
			{
                themeName = Name;
			}
            return themeName;
		}

		public string GetThemeMD5Name()
		{
			return GetResourceName();
		}

		public string GetThemeMD5Path()
		{
			return GetResourceName();
		}

		public string GetThemeName()
		{
			return Name;
		}
		
        public bool IsIconReady()
        {
            // The icon counts as ready once the lobby loader already holds an entry under
            // GetIconName.
            return LobbyResourcesLoader.BaseResourcesLoader.Contains(GetIconName());
		}

		public bool IsResourceReady()
		{
			// Looks for the versioned bundle file with a .bytes suffix; for example,
			// "slots/buffalo2.bytes".
			return FileUtils.IsFileExist(GetResourceVersionName().ToLower() + ".bytes");
		}

		public void SetFix(bool fix)
		{
			IsFixing = fix;
		}

		public override string ToString ()
		{
			return string.Format(
				"Id = {0}  Name = {1}  Tag = {2}  UnlockLevel = {3}  IconType = {4}  PlayingName = {5}", Id, Name, Tag, UnlockLevel, IconType, PlayingName);
		}

        public enum Orientation
        {
            Horizontal = 0,
            Vertical = 1
        }
	}
}
