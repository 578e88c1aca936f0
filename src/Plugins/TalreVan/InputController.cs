/*
 * Chooses, each frame, which input provider drives the editor. Awake publishes the component as
 * Instance, adds a mouse provider when this object has none, gathers the providers of this object
 * and its children once, and picks one. Update picks again and, on a change, raises OnFocusChanged
 * with the old and new provider, then OnProviderChanged.
 */
using System;
using UnityEngine;

namespace TalreVan
{
    public class InputController : MonoBehaviour
    {
        public static InputController Instance { get; private set; }

        public IInputProvider ActiveInputProvider { get; private set; }

        public event Action OnProviderChanged;
        public event Action<IInputProvider, IInputProvider> OnFocusChanged;

        private IInputProvider[] providers;

        private void Awake()
        {
            Instance = this;
            // the pointer is always there
            if (GetComponent<IInputProvider>() == null)
                gameObject.AddComponent<MouseInputProvider>();
            // The providers are gathered only here, so a provider added after Awake is never
            // chosen.
            providers = GetComponentsInChildren<IInputProvider>();
            ActiveInputProvider = Choose();
        }

        private void Update()
        {
            var next = Choose();
            if (next == ActiveInputProvider)
                return;

            var previous = ActiveInputProvider;
            ActiveInputProvider = next;
            OnFocusChanged?.Invoke(previous, next);
            OnProviderChanged?.Invoke();
        }

        // the active provider of highest priority; the current one if none is active
        private IInputProvider Choose()
        {
            IInputProvider best = null;
            foreach (var provider in providers)
            {
                // Strict greater-than keeps the earlier provider on a tie: of two active providers
                // of priority 0, the one found first wins.
                if (provider.IsActive && (best == null || provider.Priority > best.Priority))
                    best = provider;
            }

            return best ?? ActiveInputProvider;
        }
    }
}
