/*
 * Fills the Text on this object with the game's help questions and answers. It uses Chinese when
 * Language.IsChinese reports true and English otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.SampleScene
{
    public class AboutUI : MonoBehaviour
    {
        /// <summary>
        /// Runs on every enable, so reopening the panel after a language change shows the new
        /// language; an unset preference gives the Chinese text.
        /// </summary>
        private void OnEnable()
        {
            if (Language.IsChinese())
                GetComponent<Text>().text = "游戏怎么玩？\n点击屏幕击杀僵尸，尽量让自己跑的更远！\n\n如何获得新的士兵？\n完成相应的任务就可以解锁的士兵。\n\n升级技能有什么用？\n可以提高游戏乐趣以及每一次战斗的胜率！\n\n解锁新的士兵有什么用？\n每个士兵都有自己独特的技能！\n\n道具是干什么的？\n道具可以提升胜率！";
            else
                GetComponent<Text>().text = "How to play the game?\nClick on the screen to kill zombies, as far as possible to run!\n\nHow to get new soldiers?\nComplete the appropriate tasks to unlock the soldier.\n\nWhat is the use of upgrading skills?\nCan improve the fun of the game and the victory rate of every battle!\n\nWhat's the use of unlocking a new soldier?\nEvery soldier has his own unique skill!\n\nWhat are props for?\nProps can improve the odds!";
        }
    }
}
