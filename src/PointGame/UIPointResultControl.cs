/*
 * Plays a round's results as a timed sequence. A start call stores the result message and may
 * raise the player-card callback. Update then raises the pot callback once every 4 seconds for
 * each GameResult entry, in order. One tick after the last pot, if an end handler is set, it
 * raises the end, jackpot-win and final-jetton callbacks. Stop and SettleFinalJetton cut the
 * sequence short, and both raise final jetton only while it is still running. The methods share
 * step, nextStepTime and isRunning.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace PointGame
{
    public class UIPointResultControl : MonoBehaviour
    {
        public delegate void PlayerCardShownHandler(DominoProto.SC_SUBS_COMP_CARDS_RES result);

        public delegate void PotShownHandler(DominoProto.PotCmpRes potResult, bool isLastPot);

        public delegate void JackpotWinHandler(DominoProto.JackpotRes jackpotResult);

        public delegate void FinalJettonHandler(DominoProto.CmpPlayer[] players);

        public delegate void EndHandler();

        private DominoProto.SC_SUBS_COMP_CARDS_RES resultData;

        private RootForPointGame rootForPointGame;

        private bool isRunning;

        /// <summary>
        /// Counts the timer ticks since the start, so step - 1 is the GameResult index being shown,
        /// and 0 means no pot has been shown yet.
        /// </summary>
        private int step;

        /// <summary>
        /// The Time.time after which Update takes its next step; -1 until a start call sets it.
        /// </summary>
        private float nextStepTime = -1f;

        /// <summary>
        /// A matching jackpot win of at least this many jettons selects the big-win sound.
        /// </summary>
        private long bigWinThreshold = 100000L;

        public PlayerCardShownHandler OnShowPlayerCard;

        public PotShownHandler OnShowPot;

        public EndHandler OnEnd;

        public JackpotWinHandler OnShowJackPotWin;

        public FinalJettonHandler OnSetFinalJetton;

        /// <summary>
        /// If the first result has winNoticeType 0, the player-card callback is skipped. Whichever
        /// branch runs, the last assignment puts the first pot reveal 4 seconds after this call.
        /// </summary>
        public void ShowResult(DominoProto.SC_SUBS_COMP_CARDS_RES result, RootForPointGame root)
        {
            this.resultData = result;
            this.rootForPointGame = root;
            bool skipPlayerCard = false;
            if (result.GameResult.Length > 0 && result.GameResult[0].winNoticeType == 0)
            {
                skipPlayerCard = true;
            }
            this.step = 0;
            if (skipPlayerCard)
            {

                this.step = 0;
                this.nextStepTime = Time.time + 1.5f;
            }
            else if (this.OnShowPlayerCard != null)
            {
                this.OnShowPlayerCard(this.resultData);
            }

            this.nextStepTime = Time.time + 4f;
            this.isRunning = true;
        }

        /// <summary>
        /// The isRunning check keeps final jetton from being raised a second time after Update has
        /// already finished the sequence.
        /// </summary>
        public void Stop()
        {
            if (this.isRunning && this.OnSetFinalJetton != null)
            {
                this.OnSetFinalJetton(this.resultData.AllPlayerCmpRes);
            }
            this.isRunning = false;
        }

        /// <summary>
        /// Sets up the same state and timing as ShowResult.
        /// </summary>
        public void StartResult(DominoProto.SC_SUBS_COMP_CARDS_RES result, RootForPointGame root)
        {
            this.resultData = result;
            this.rootForPointGame = root;
            bool skipPlayerCard = false;
            if (result.GameResult.Length > 0 && result.GameResult[0].winNoticeType == 0)
            {
                skipPlayerCard = true;
            }
            this.step = 0;
            if (skipPlayerCard)
            {

                this.step = 0;
                this.nextStepTime = Time.time + 1.5f;
            }
            else if (this.OnShowPlayerCard != null)
            {
                this.OnShowPlayerCard(this.resultData);
            }


            this.nextStepTime = Time.time + 4f;
            this.isRunning = true;
        }

        public void SettleFinalJetton()
        {
            if (this.isRunning && this.OnSetFinalJetton != null)
            {
                this.OnSetFinalJetton(this.resultData.AllPlayerCmpRes);
            }
            this.isRunning = false;
        }

        /// <summary>
        /// Raises the jackpot callback for only the first entry whose CharId equals LobbyManager's
        /// bkk() value. A null array or no match raises nothing.
        /// </summary>
        private void ProcessJackpotWin()
        {
            Debug.LogError("processJactPotWin" + this.resultData.AllJackpotWinRes);
            if (this.resultData.AllJackpotWinRes != null)
            {
                int selfCharId = LMMonoSingleton<LobbyManager>.GetInstance().bkk();
                for (int i = 0; i < this.resultData.AllJackpotWinRes.Length; i++)
                {
                    if (selfCharId == this.resultData.AllJackpotWinRes[i].CharId)
                    {
                        if (this.OnShowJackPotWin != null)
                        {
                            this.OnShowJackPotWin(this.resultData.AllJackpotWinRes[i]);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// With 3 pots, ticks 1 to 3 show indices 0 to 2, and index 2 is flagged last. On tick 4,
        /// step - 1 is 3, which is not below 3, so the sequence ends 4 seconds after the last pot.
        /// </summary>
        void Update()
        {
            if (this.isRunning && this.nextStepTime < Time.time)
            {
                this.step++;
                this.nextStepTime = Time.time + 4f;
                if (this.step - 1 < this.resultData.GameResult.Length)
                {
                    if (this.OnShowPot != null)
                    {
                        // The win sound plays once, with the first pot, and only when a pot
                        // handler is set.
                        if (this.step - 1 == 0)
                        {
                            this.PlayWinSound();
                        }
                        this.OnShowPot(this.resultData.GameResult[this.step - 1], this.step - 1 == this.resultData.GameResult.Length - 1);
                    }
                }
                else
                {
                    // Jackpot and final-jetton callbacks depend on OnEnd being set, but isRunning
                    // is cleared either way.
                    if (this.OnEnd != null)
                    {
                        this.OnEnd();
                        this.ProcessJackpotWin();
                        if (this.OnSetFinalJetton != null)
                        {
                            this.OnSetFinalJetton(this.resultData.AllPlayerCmpRes);
                        }
                    }
                    this.isRunning = false;
                }
            }
        }

        /// <summary>
        /// Looks for a jackpot entry whose CharId equals LobbyManager's bjs() value with winJetton
        /// at or above the threshold. For example, 100000 picks the big-win key and 99999 the
        /// normal one. The localized text for the chosen key is passed to SoundManager.
        /// </summary>
        private void PlayWinSound()
        {
            bool isBigWin = false;
            DominoProto.JackpotRes[] allJackpotWinRes = this.resultData.AllJackpotWinRes;
            for (int i = 0; allJackpotWinRes != null && i < allJackpotWinRes.Length; i++)
            {
                DominoProto.JackpotRes jackpotRes = allJackpotWinRes[i];
                if (jackpotRes.CharId == LMMonoSingleton<LobbyManager>.GetInstance().bjs() && jackpotRes.winJetton >= this.bigWinThreshold)
                {
                    isBigWin = true;
                    break;
                }
            }
            if (isBigWin)
            {
                LMMonoSingleton<SoundManager>.GetInstance().cbb(LMMonoSingleton<LocManager>.GetInstance().bun(DominoTextKey.DOMINO_BIG_WIN));

            }
            else
            {
                LMMonoSingleton<SoundManager>.GetInstance().cbb(LMMonoSingleton<LocManager>.GetInstance().bun(DominoTextKey.DOMINO_WIN));

            }
        }
    }

}
