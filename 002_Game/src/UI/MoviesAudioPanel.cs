/*
 * Panel view with no behaviour: CreateImp is empty and Start calls an empty InitView.
 */
using UnityEngine;
using UI;

namespace Game.UI
{
    public class MoviesAudioPanel : View
    {
        protected override void CreateImp(object val)
        {

        }
        void Start()
        {
            InitView();
        }

        void InitView()
        {

        }
    }
}
