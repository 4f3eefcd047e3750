/*
 * Inherits all behaviour from ShowLocalVideoCmd; its overrides only call the base methods.
 */
using UnityEngine;
using Game.UI;
using Game.Platform;
using Game.Commands;

namespace Game.Platform.Video
{
    public class ShowLocalVideoToRemoteCmd : ShowLocalVideoCmd
    {
        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnEnd()
        {
            base.OnEnd();
        }
  
    }
}
