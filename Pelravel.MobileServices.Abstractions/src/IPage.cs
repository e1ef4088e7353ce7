/*
 * Hooks with event-handler signatures for view appearing, view disappearing and back-button
 * presses, so they can be attached directly to view events.
 */
using System;

namespace Pelravel.MobileServices.Abstractions
{
    public interface IPage
    {
        void OnViewAppearing(object sender, EventArgs eventArgs);
        void OnViewDisappearing(object sender, EventArgs eventArgs);
        void OnBackButtonPressed(object sender, EventArgs eventArgs);
    }
}
