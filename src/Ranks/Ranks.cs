/*
 * Tracks a player's rank and the steps toward the next one. Reaching the threshold opens that
 * rank's perk level, raises OnPlayerReceivedRank and saves.
 */
using Ranks;
using UnityEngine;

namespace Ranks
{
    public class Ranks 
    {
        private Player _player;
        private int _actualRank;
        private int _actualStep;

        public Ranks(Player player)
        {
            _player = player;
        }

        public void AddStep(int count)
        {
            SetStep(GetStep() + count);
        }

        /// <summary>
        /// Advances at most one rank per call and drops any surplus: with a threshold of 10, step 8
        /// plus 5 gives step 0 and the next rank, not step 3. Passing isSave as false skips the
        /// save.
        /// </summary>
        public void SetStep(int step, bool isSave = true)
        {
            _actualStep = step;

            if (_actualStep >= RanksAndPerksManager.Link.GetStepBetweenRanks(_actualRank))
            {
                _actualStep = 0;
                SetRank(_actualRank + 1);

                DelegatesManager.OnPlayerReceivedRank.Invoke(_actualRank);
            }

            if (isSave)
            {
                _player.PlayerData.SaveRanks(_actualRank, _actualStep);
            }
        }

        /// <summary>
        /// Ranks above MAX_COUNT_RANKS - 1 are capped there before the perk level with the same
        /// index is opened.
        /// </summary>
        public void SetRank(int rank)
        {
            _actualRank = rank;

            if(_actualRank >= RanksAndPerksManager.MAX_COUNT_RANKS)
            {
                _actualRank = RanksAndPerksManager.MAX_COUNT_RANKS - 1;
            }


            _player.Perks.OpenLevel(_actualRank);
       }

        public int GetRank()
        {
            return _actualRank;
        }

        public int GetStep()
        {
            return _actualStep;
        }
    }
}
