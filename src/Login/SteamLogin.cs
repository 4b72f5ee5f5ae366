using System;
using UnityEngine;

namespace Login
{
    public class SteamLogin : MonoBehaviour
    {
        public void Show(bool value)
        {
            gameObject.SetActive(value);
        }

        public void LinkWithSteam(string username, string password, Action onSuccess, Action<Exception> onFailure)
        {
            RoboAuthService.LinkToSteam(username, password, onSuccess, onFailure);
        }
    }
}
