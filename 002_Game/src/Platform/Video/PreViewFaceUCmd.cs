/*
 * Turns on the preview image, starts the local camera preview and plays FaceU with its config,
 * then reverses all of this when the command ends.
 */
using UnityEngine;
using Game.UI;
using Game.Commands;

namespace Game.Platform.Video
{
	public class PreViewFaceUCmd : VideoCmdBase
	{
		public IVideo _video;

		public override IVideo video
		{
			get { return _video; }
		}

		protected override void OnStart()
		{
			base.OnStart ();
			image.gameObject.SetActive (true);
            video.StartPreview();
			FaceUCore.videoState = true;
			FaceUCore.FaceUPlay (FaceUCore.config);
		}

		protected override void OnEnd() 
		{
			base.OnEnd ();
			FaceUCore.videoState = false;
			FaceUCore.FaceUStop ();
			// Unity's overloaded bool check also covers an Image that has already been destroyed.
			if(image)
				image.gameObject.SetActive (false);
			video.StopPreview ();
		}
	}
}
