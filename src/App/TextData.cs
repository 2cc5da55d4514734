/*
 * Loads a JSON table of text whose keys are a name plus a language suffix, and serves single
 * strings, scenario line lists and tutorial line lists from it. Awake must run before any static
 * getter: it parses the JSON into the shared static _Data and picks the suffix and font from
 * AppLanguage.Language. Multi-line entries are stored as name_0, name_1 and so on, and are read up
 * to the first missing or empty one.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
	/// <summary>
	/// テキストデータ
	/// </summary>
	public class TextData : MonoBehaviour
	{
		[SerializeField]
		private TextAsset _Json = null;
		
		static private JsonFormat _Data = null;

		static private string _LanguageCode = "";

		private class JsonFormat
		{
			public Dictionary<string, string> Text { get; set; } = new Dictionary<string, string>();
		}

		static private FontAsset _FontAsset = null;
		static public UnityEngine.Font Font{get{ return _FontAsset == null ? null : _FontAsset.Data; }}
		
		void Awake ()
		{
			// Keeps the first parsed table, so later instances parse nothing and their _Json is
			// ignored.
			_Data = _Data ?? JsonMapper.ToObject<JsonFormat>(_Json.text);
			
			switch(AppLanguage.Language)
			{
			case SystemLanguage.Japanese:
				// Japanese uses no suffix, so bare keys hold Japanese text; any language not
				// listed falls back to "_en".
				_LanguageCode = "";
				_FontAsset = Resources.Load<GameObject>("Font/ja").GetComponent<FontAsset>();
				break;
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
				_LanguageCode = "_zh";
				_FontAsset = Resources.Load<GameObject>("Font/zh").GetComponent<FontAsset>();
				break;
			case SystemLanguage.Korean:
				_LanguageCode = "_ko";
				_FontAsset = Resources.Load<GameObject>("Font/ko").GetComponent<FontAsset>();
				break;
			default:
				_LanguageCode = "_en";
				_FontAsset = Resources.Load<GameObject>("Font/en").GetComponent<FontAsset>();
				break;
			}
		}

		static public string Get(string name)
		{
			// Returns empty when the table is not loaded or the suffixed key is absent, and turns
			// the two-character sequence \n into a real newline.
			return _Data == null ? string.Empty : (_Data.Text.ContainsKey(name + _LanguageCode) ? ReplaceEnterCode(_Data.Text[name + _LanguageCode]) : "");
		}

		static private string ReplaceEnterCode(string org)
		{
			return string.IsNullOrEmpty(org) ? org : org.Replace("\\n", "\n");
		}
		
		// Text_Scenario_Stage{0}_R{1}_{2}_{3}
		// Text_Scenario_Stage1_R1_BossScenario_0
		static public Param2<List<string>, string> GetScenario(int stageNo, int round, string eventPrefix)
		{
			List<string> texts = null;
			
			// For stage 2, round 1, "Ending3_Map" and English, the first key read is
			// "Text_Scenario_Stage2_R1_Ending3_Map_0_en"; the returned name has no index or
			// suffix.
			var name = string.Format("Text_Scenario_Stage{0}_R{1}_{2}", stageNo, round, eventPrefix);
			for(int i = 0;;++i)
			{
				var key = string.Format("{0}_{1}", name, i);
				if(!_Data.Text.ContainsKey(key + _LanguageCode))
				{
					break;
				}
				
				var line = Get(key);
				if(string.IsNullOrEmpty(line))
				{
					break;
				}
				
				texts = texts ?? new List<string>();
				texts.Add(line);
			}
			
			return new Param2<List<string>, string>(texts, name);
		}
		
		/// <summary>
		/// Unlike GetScenario, this returns an empty list rather than null when no entries exist.
		/// </summary>
		static public List<string> GetTutorial(int no)
		{
			List<string> texts = new List<string>();
			
			for(int i=0; ; ++i)
			{
				var key = string.Format("Text_Tutorial_{0}_{1}", no, i);
				if(!_Data.Text.ContainsKey(key + _LanguageCode))
				{
					break;
				}
				
				var line = Get(key);
				if(string.IsNullOrEmpty(line))
				{
					break;
				}
				
				texts.Add(line);
			}
		
			return texts;
		}
	}
}
