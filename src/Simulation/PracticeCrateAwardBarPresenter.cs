using Loot;
using Svelto.Context;
using Svelto.IoC;

namespace Simulation
{
    internal sealed class PracticeCrateAwardBarPresenter : IDependencyInjectable, IWaitForFrameworkDestruction
    {
        private const int KillsPerCrate = 3;

        private PracticeCrateAwardBarView _view;
        private int _kills;
        private int _streak;
        private int _bestStreak;
        private CrateCategory _awarded = CrateCategory.Undefined;

        [Inject]
        internal CombatEventSource Combat { private get; set; }

        [Inject]
        internal ITargetRegistry Targets { private get; set; }

        public void OnDependenciesInjected()
        {
            Combat.AddIntPairListener(OnPlayerKilled);
        }

        public void OnFrameworkDestroyed()
        {
            Combat.RemoveIntPairListener(OnPlayerKilled);
        }

        public void RegisterView(PracticeCrateAwardBarView view)
        {
            _view = view;
            _view.Show();
            _view.UpdateCrateLabels(_awarded, NextCrate());
            RefreshView();
        }

        private void OnPlayerKilled(int killedPlayer, int killerPlayer)
        {
            int localPlayer = Targets.GetLocalPlayerId();
            if (killedPlayer == localPlayer)
            {
                _streak = 0;
            }
            else if (killerPlayer == localPlayer)
            {
                _streak++;
                if (_streak > _bestStreak)
                {
                    _bestStreak = _streak;
                }
                if (_awarded != CrateCategory.Protonium)
                {
                    _kills++;
                    if (_kills >= KillsPerCrate)
                    {
                        AwardCrate();
                    }
                }
            }
            RefreshView();
        }

        private void AwardCrate()
        {
            _kills = 0;
            _awarded = NextCrate();
            if (_view != null)
            {
                _view.UpdateCrateIcons(_awarded, NextCrate());
                _view.UpdateCrateLabels(_awarded, NextCrate());
            }
        }

        private CrateCategory NextCrate()
        {
            return _awarded == CrateCategory.Protonium ? CrateCategory.Undefined : _awarded + 1;
        }

        private void RefreshView()
        {
            if (_view == null)
            {
                return;
            }

            bool atTop = _awarded == CrateCategory.Protonium;
            _view.UpdateKillsValues(_kills, atTop ? int.MaxValue : KillsPerCrate);
            _view.UpdateHighScore(_bestStreak);
            _view.UpdateBar(atTop ? 1f : (float)_kills / KillsPerCrate);
        }
    }
}
