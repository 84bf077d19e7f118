/*
 * Translates UI Text labels between English and the languages in LanguageList, which holds
 * Chinese. LanguageDictionary maps each English phrase to its translations, ordered like
 * LanguageList. GetStr reads the chosen language, finds a phrase through FindLanguage and Compare,
 * and returns either the whole translation or the text with only the matched span replaced. Every
 * enabled Language component keeps OnTextUpdate in the shared CallbackList. ChangeLanguage and
 * ChangeLanguage2 store the choice in PlayerPrefs and rerun every callback, and because
 * translations are matched too, labels switch from whatever they currently show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.SampleScene
{
    /// <summary>
    /// 多语言
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class Language : MonoBehaviour
    {
        /// <summary>
        /// 词库,key为英文，List<string>多语言列表，支持简写
        /// </summary>
        public static Dictionary<string, List<string>> LanguageDictionary = new Dictionary<string, List<string>>()
        {
            {"Weapon clips for all soldiers have been expanded to increase firing time", new List<string>() {"所有士兵武器弹夹扩容，增加开火时间"}},
            {"Number of shots", new List<string>() {"弹夹数量"}},
            {"About", new List<string>() {"玩法说明"}},
            {"Start", new List<string>() {"开始游戏"}},
            {"Upgrade", new List<string>() {"士兵升级"}},
            {"Props", new List<string>() {"商店道具"}},
            {"Not limit bullet in a short time", new List<string>() {"短时间内无限子弹"}},
            {"Add a soldier", new List<string>() {"快速增加一个士兵"}},
            {"Buy", new List<string>() {"购买"}},
            {"Count", new List<string>() {"数量"}},
            {"Free", new List<string>() {"免费"}},
            {"Name", new List<string>() {"名字"}},
            {"Skill", new List<string>() {"技能"}},
            {"Level", new List<string>() {"升级"}},
            {"Lock", new List<string>() {"解锁条件"}},
            {"Killed 240 zombies", new List<string>() {"击杀240只僵尸"}},
            {"Killed 480 zombies", new List<string>() {"击杀480只僵尸"}},
            {"Killed 800 zombies", new List<string>() {"击杀800只僵尸"}},
            {"Killed 1600 zombies", new List<string>() {"击杀1600只僵尸"}},
            {"Ranger", new List<string>() {"突击兵"}},
            {"Lightning", new List<string>() {"闪电兵"}},
            {"Shotgun", new List<string>() {"散弹兵"}},
            {"Crack", new List<string>() {"神枪手"}},
            {"Commander", new List<string>() {"指挥官"}},
            {"snap shot", new List<string>() {"快速射击"}},
            {"bullet ejection", new List<string>() {"子弹弹射"}},
            {"Shotgun shot", new List<string>() {"散弹射击"}},
            {"dartle", new List<string>() {"神枪连射"}},
            {"Missile tracking", new List<string>() {"导弹跟踪"}},
            {"Resume", new List<string>() {"继续游戏"}},
            {"Restart", new List<string>() {"重新开始"}},
            {"Menu", new List<string>() {"主界面"}},
            {"Distance", new List<string>() {"当前距离"}},
            {"MaxDistance", new List<string>() {"最远距离"}},
            {"Warning: bullets fired in succession are quickly lightening", new List<string>() {"友情提示：连续射击子弹会被快速打光"}},
            {"You lose", new List<string>() {"您的帮派被灭了"}},
            {"Touch move shoot",new List<string>(){"点击移动射击"}},
            {"Bullet Infinite",new List<string>(){"无限子弹"}}
        };

        /// <summary>
        /// Language codes as ints; position i here selects element i of every entry's translation
        /// list, so Chinese at position 0 uses each list's first string.
        /// </summary>
        public static List<int> LanguageList = new List<int>()
        {
            (int) SystemLanguage.Chinese,
        };

        /// <summary>
        /// Static and shared by all Language components, so one language change reaches every
        /// enabled label.
        /// </summary>
        private static readonly List<Action> CallbackList = new List<Action>();

        /// <summary>
        /// Inspector switch: true requires the whole Text to equal an English key; false finds a
        /// phrase anywhere inside the text and replaces only that span.
        /// </summary>
        public bool AllMatch = false;

        public static bool IsChinese()
        {
            // A missing preference falls back to the device's system language, as GetStr does; any
            // other value than SystemLanguage.Chinese counts as not Chinese.
            return PlayerPrefs.GetInt("language", (int) Application.systemLanguage) == (int) SystemLanguage.Chinese;
        }

        /// <summary>
        /// 匹配一种语言
        /// </summary>
        /// <param name="key">原始key</param>
        /// <param name="str">待匹配的多语言</param>
        /// <param name="begin">匹配起始</param>
        /// <param name="end">匹配结束</param>
        /// <returns></returns>
        public static bool Compare(string key, string str, out int begin, out int end)
        {
            // Case-insensitive search; begin and end mark the matched span with end exclusive. For
            // key "Distance: 120" and str "Distance", begin is 0 and end is 8.
            if (key.Contains(str, StringComparison.InvariantCultureIgnoreCase))
            {

                begin = key.IndexOf(str, StringComparison.InvariantCultureIgnoreCase);
                end = begin + str.Length;
                return true;
            }

            begin = end = -1;
            return false;
        }

        public static bool FindLanguage(string key, bool allMatch, out List<string> languageList, out string english,
            out int begin, out int end)
        {
            // Longer English keys are tried first, so "MaxDistance" is found before "Distance"
            // inside it; the first hit stops the search, and among keys of one length the entry
            // reached first in the dictionary decides.
            foreach (var kv in LanguageDictionary.OrderByDescending(e => e.Key.Length))
            {
                english = kv.Key;
                languageList = kv.Value;
                // Whole-entry mode tests only equality with the English key and leaves begin and
                // end at -1, which GetStr reads as "replace the whole text".
                if (allMatch)
                {
                    begin = end = -1;
                    if (key.Equals(english, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }

                    continue;
                }

                // Substring mode tests the English key and then each translation, so a label
                // already translated is found again and can be switched back.
                if (Compare(key, english, out begin, out end))
                {
                    return true;
                }

                foreach (var other in languageList)
                {
                    if (allMatch)
                    {
                        begin = end = -1;
                        if (key.Equals(other, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }

                        continue;
                    }

                    if (Compare(key, other, out begin, out end))
                    {
                        return true;
                    }
                }
            }

            // No entry matched: all outputs are reset and GetStr keeps the original text.
            languageList = null;
            english = null;
            begin = end = -1;
            return false;
        }

        /// <summary>
        /// 获得当前语言
        /// </summary>
        /// <param name="key"></param>
        /// <param name="allMatch">是否只匹配整个词条</param>
        /// <returns></returns>
        public static string GetStr(string key, bool allMatch = false)
        {
            List<string> languageList;
            string english;
            int begin, end;

            // Text with no known phrase is returned unchanged.
            if (FindLanguage(key, allMatch, out languageList, out english, out begin, out end) == false)
            {
                return key;
            }

            // 0, the value returned when the key was never stored, falls back to the device's
            // system language.
            int language = PlayerPrefs.GetInt("language");
            if (language == 0)
            {
                language = (int) Application.systemLanguage;
            }

            string target;
            if (language == (int) SystemLanguage.English)
            {
                if (begin == -1)
                {
                    return english;
                }

                // Going back to English: "当前距离: 120" matches the translation with begin 0 and end
                // 4, giving "Distance: 120".
                target = key.Substring(0, begin) + english + key.Substring(end);
            }
            else
            {
                // A language missing from LanguageList gets -1 here, and the text is left as it
                // is.
                int index = LanguageList.IndexOf(language);
                //超出范围
                if (index == -1 || index > languageList.Count)
                {
                    return key;
                }

                // begin -1 means the whole text equalled an English key and becomes the
                // translation; otherwise only the span is replaced, so "Distance: 120" becomes
                // "当前距离: 120".
                if (begin == -1)
                {
                    //直接匹配
                    return languageList[index];
                }

                //截取替换
                target = key.Substring(0, begin) + languageList[index] + key.Substring(end);
            }

            return target;
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        /// <param name="language"></param>
        public static void ChangeLanguage2(int language)
        {
            // Callbacks must not enable or disable Language components: changing CallbackList
            // during this foreach throws InvalidOperationException.
            PlayerPrefs.SetInt("language", language);
            foreach (var call in CallbackList)
            {
                call();
            }
        }
        
        /// <summary>
        /// Same effect as ChangeLanguage2, plus a log line. As an instance method on a component,
        /// it can be picked as the target of a button's OnClick in the inspector.
        /// </summary>
        public void ChangeLanguage(int language)
        {
            Debug.Log("change language " + language);
            PlayerPrefs.SetInt("language", language);

            foreach (var call in CallbackList)
            {
                call();
            }
        }


        public void Awake()
        {
            // OnEnable translates again right after this. That is harmless, because text already
            // in the target language matches its own translation and gets the same string back.
            OnTextUpdate();
        }

        public void OnEnable()
        {
            // Registration lasts only while the component is enabled, so the static list never
            // calls into disabled or destroyed labels.
            CallbackList.Add(OnTextUpdate);
            OnTextUpdate();
        }

        public void OnDisable()
        {
            // Removal works even though a new delegate was created in OnEnable, because delegate
            // equality compares the target and the method.
            CallbackList.Remove(OnTextUpdate);
        }

        public void OnTextUpdate()
        {
            var text = GetComponent<Text>();
            var str = GetStr(text.text, AllMatch);
            // Skips the assignment when nothing changed, so the label is not marked for rebuild.
            if (text.text != str)
            {
                text.text = str;
            }
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Helper for Compare that returns false instead of throwing for a null substring or an
        /// undefined StringComparison value. An empty substring gives IndexOf 0 and so returns
        /// true.
        /// </summary>
        public static bool Contains(this String str, string substring,
            StringComparison comp)
        {
            if (substring == null) return false;
            if (!Enum.IsDefined(typeof(StringComparison), comp))
                return false;
            return str.IndexOf(substring, comp) >= 0;
        }
    }
}
