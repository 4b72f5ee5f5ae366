// Stand-in for Rewired's ReInput: the input manager, giving the players (one, id 0), the action mapping and the controller events; a hidden updater keeps every player's action states frame by frame.
using System;
using System.Collections.Generic;
using Rewired.Data.Mapping;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        private static readonly ActionCatalog _catalog = new ActionCatalog();
        private static readonly PlayerHelper _players = new PlayerHelper();
        private static readonly MappingHelper _mapping = new MappingHelper();
        private static ReInputUpdater _updater;

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;

        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static PlayerHelper players
        {
            get
            {
                EnsureUpdater();
                return _players;
            }
        }

        public static MappingHelper mapping
        {
            get { return _mapping; }
        }

        internal static ActionCatalog Catalog
        {
            get { return _catalog; }
        }

        private static void EnsureUpdater()
        {
            if (_updater == null)
            {
                GameObject holder = new GameObject("Rewired Input Manager");
                UnityEngine.Object.DontDestroyOnLoad(holder);
                _updater = holder.AddComponent<ReInputUpdater>();
            }
        }

        internal static void RefreshPlayers()
        {
            foreach (Player player in _players.All)
            {
                player.RefreshTrackedActions();
            }
        }

        public sealed class PlayerHelper
        {
            private readonly List<Player> _all = new List<Player> { new Player() };

            internal PlayerHelper()
            {
            }

            internal IList<Player> All
            {
                get { return _all; }
            }

            public Player GetPlayer(int playerId)
            {
                return playerId >= 0 && playerId < _all.Count ? _all[playerId] : null;
            }
        }

        public sealed class MappingHelper
        {
            internal MappingHelper()
            {
            }

            public IList<InputCategory> ActionCategories
            {
                get { return _catalog.Categories; }
            }

            public InputAction GetAction(string actionName)
            {
                return _catalog.GetOrAdd(actionName);
            }
        }

        private sealed class ReInputUpdater : MonoBehaviour
        {
            private void LateUpdate()
            {
                RefreshPlayers();
            }
        }
    }
}
