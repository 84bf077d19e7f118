/*
 * Computes the run score each physics step from the player's forward distance plus a head start.
 * It saves a new best score to PlayerPrefs as soon as that score is beaten, and pushes both
 * numbers to any assigned Text labels.
 */
using Assets.Scripts.PursuitZombieGame.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieGame.UI
{
    public class PursuitZombieScores : MonoBehaviour
    {
        public static PursuitZombieScores Inst;
        public Text[] Scores;
        public Text[] BestScores;

        int _initScore;
        int _score;
        int _bestScore;

        void Start()
        {
            Inst = this;
            Restart();
        }

        void FixedUpdate()
        {
            if (PursuitZombiePlayer.Inst)
            {
                float fz = PursuitZombiePlayer.Inst.transform.position.z;
                // For a stored best of 300, Restart gives a head start of 150, so a player at z
                // 42.7 scores 42 + 150 = 192.
                _score = (int)fz + _initScore;
                if (_score > GetBestScore())
                {
                    SetBestScore(_score);
                }
            }

            if (Scores != null)
            {
                foreach (var score in Scores)
                {
                    score.text = _score.ToString();
                }
            }

            // Best-score labels are rewritten only when the stored value changes; Restart sets the
            // cache to -1 so the first step always draws it.
            if ((_bestScore != GetBestScore()) && BestScores != null)
            {
                _bestScore = GetBestScore();
                foreach (var bs in BestScores)
                {
                    bs.text = _bestScore.ToString();
                }
            }
        }

        public void Restart()
        {
            _initScore = (int)(GetBestScore() * 0.5f);
            _score = _initScore;
            _bestScore = -1;
        }

        public int GetScore()
        {
            return _score;
        }

        public static void SetBestScore(int score)
        {
            PlayerPrefs.SetInt("bestScore", score);
        }

        public static int GetBestScore()
        {
            return PlayerPrefs.GetInt("bestScore", 0);
        }
    }
}
