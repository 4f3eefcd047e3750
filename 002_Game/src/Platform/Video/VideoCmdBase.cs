/*
 * Base for commands that draw the local camera into an Image sprite. OnUpdate first calls the
 * UpdateStep1 hook, then picks one of two paths. The beauty path renders through an SDK off-screen
 * GL texture. The raw-frame path copies local frame bytes into a texture. Both paths crop the
 * frame to the Image's aspect ratio and call UpdateStep2 or UpdateStep3 so subclasses can react.
 * IsAndroid is always true, so deviceIsSupportBeauty alone picks the path.
 */
using Game.Platform;
using Game.Commands;
using UnityEngine.UI;

namespace Game.Platform.Video
{
    public class VideoCmdBase : BaseCommand
    {
        public Image image;
        /// <summary>
        /// Returns null here; subclasses must override it, because OnUpdate calls methods on it
        /// every frame.
        /// </summary>
        public virtual IVideo video
        {
            get { return null; }
        }

        private UnityEngine.AndroidJavaClass _textJclass;
        /// <summary>
        /// Id of the off-screen texture from getOffScreenTexture; -1 means none has been created.
        /// </summary>
        private int imgPtr = -1;
        public virtual void UpdateStep1()
        {
        }

        public virtual void UpdateStep2()
        {
        }

        public virtual void UpdateStep3()
        {
        }
        protected override void OnUpdate(FrameTimer ft)
        {
            base.OnUpdate(ft);

            UpdateStep1();


            if (IsAndroid && video.deviceIsSupportBeauty())
            {
                UpdateStep2();
                // The texture and sprite are built only while no sprite exists. If creation fails,
                // the sprite stays null and the next frame tries again.
                if(image.sprite == null)
                {
                    UnityEngine.Texture2D texture2d;
                    int width = video.GetLocalWidth();
                    int height = video.GetLocalHeight();
                    texture2d = CreateTextureByJava(width , height);
                    float imagewidth = image.rectTransform.rect.width;
                    float imageheight = image.rectTransform.rect.height;
                    // Crops the frame to the Image's aspect ratio, centred. For a 300x400 Image
                    // and a 720x1280 frame: 300/400*1280 gives 960, which is more than 720. So the
                    // width becomes 720 and the height becomes 400/300*720 = 960, giving x 0 and y
                    // (1280-960)/2 = 160. For a 400x300 Image and a 1280x720 frame, the width
                    // becomes 960 and the height 720, giving x 160 and y 0.
                    int calcWidth = (int)(imagewidth / imageheight * height);
                    int calcHeight ;
                    if (width >= calcWidth) {
                        calcHeight = height;
                    } else {
                        calcWidth = width;
                        calcHeight = (int)(imageheight  / imagewidth* width);
                    }
                    int calcX = (width - calcWidth) / 2;
                    int calcY = (height - calcHeight) / 2;
					MyLog.Log.Invoke("use local video ({0},{1},{2},{3})",calcX,calcY,calcWidth,calcHeight);
                    if (texture2d != null)
                    {
                       image.sprite = UnityEngine.Sprite.Create(texture2d, new UnityEngine.Rect(calcX, calcY, calcWidth, calcHeight), new UnityEngine.Vector2(0.5f,0.5f));
                    }else
                    {
                        image.sprite = null;
                    }
                }
                
                // Each frame the SDK draws into the off-screen texture that the sprite shares.
                if(image.sprite != null)
                {
                    RefreshImage();
                }
            }else
            {
                
                if (video.HasAvailableLocalFrame())
                {
                    UpdateStep3();
                    // The sprite is rebuilt whenever the local frame size differs from its
                    // texture, so the byte count loaded below matches the texture.
                    if (image.sprite == null || image.sprite.texture.width != video.GetLocalWidth() || image.sprite.texture.height != video.GetLocalHeight())
                    {
                        
                        UnityEngine.Texture2D texture2d = 
                            UnityEngine.Texture2D.CreateExternalTexture(video.GetLocalWidth(), 
                                video.GetLocalHeight(), 
                                ShowVideoCmd.GetFormat(),
                                false, 
                                true, 
                                System.IntPtr.Zero);

                        float imagewidth = image.rectTransform.rect.width;
                        float imageheight = image.rectTransform.rect.height;
                        int calcWidth = (int)(imagewidth / imageheight * video.GetLocalHeight());
                        int calcHeight ;
                        if (video.GetLocalWidth() >= calcWidth) {
                            calcHeight = video.GetLocalHeight();
                        } else {
                            calcWidth = video.GetLocalWidth();
                            calcHeight = (int)(imageheight  / imagewidth* video.GetLocalWidth());
                        }
                        int calcX = (video.GetLocalWidth() - calcWidth) / 2;
                        int calcY = (video.GetLocalHeight() - calcHeight) / 2;
						MyLog.Log.Invoke("use local video ({0},{1},{2},{3})",calcX,calcY,calcWidth,calcHeight);
                        image.sprite = UnityEngine.Sprite.Create(texture2d, new UnityEngine.Rect(calcX, calcY, calcWidth, calcHeight), new UnityEngine.Vector2(0.5f,0.5f));
                    }
                    var videoData = video.GetLocalTextureData();
                    // The frame is recycled only when the data pointer is non-zero.
                    if (videoData != System.IntPtr.Zero)
                    {
                        image.sprite.texture.LoadRawTextureData(video.GetLocalTextureData(), video.GetLocalWidth() * video.GetLocalHeight() * 4);
                        image.sprite.texture.Apply(false);
                        video.RecycleLocalTextureData();
                    }
                }
            }


          

        }

        /// <summary>
        /// Creates the Java class on first access and caches it. On failure it logs the error and
        /// returns null, and the next access tries again.
        /// </summary>
        UnityEngine.AndroidJavaClass textJclass
        {
            get
            {
                if (_textJclass == null)
                {
                    try
                    {
                        _textJclass = new UnityEngine.AndroidJavaClass("com.textVideo");

                    }
                    catch (System.Exception ex)
                    {
                        MyLog.LogError.Invoke("ShowLocalVideoCmd textJclass ex={0}",ex.Message);
                    }
                }
                
                return _textJclass;
            }
        }
      
        /// <summary>
        /// Wraps the SDK's off-screen texture id in a Unity external ARGB32 texture. It returns
        /// null when the SDK gives -1 or an exception is thrown.
        /// </summary>
        UnityEngine.Texture2D CreateTextureByJava(int width, int height)
        {
            try
            {

                imgPtr = video.getOffScreenTexture(width, height);
                if (imgPtr == -1)
                    return null;
                UnityEngine.Texture2D texture = UnityEngine.Texture2D.CreateExternalTexture(width, height, UnityEngine.TextureFormat.ARGB32, false, false, (System.IntPtr)imgPtr);

                // Unity's cached GL state is reset after native GL work, so Unity does not render
                // with stale bindings.
                UnityEngine.GL.InvalidateState();

                return texture;

            }
            catch (System.Exception ex)
            {
                MyLog.LogError.Invoke("ShowLocalVideoCmd  CreateTextureByJava textJclass ex={0}", ex.Message);
            }
            return null;
        }


        bool IsAndroid
        {
            get
            {
                return true;
            }
        }

        void RefreshImage()
        {
            try
            {


                video.drawFrame();

                UnityEngine.GL.InvalidateState();

            }
            catch (System.Exception ex)
            {
                MyLog.LogError.Invoke("ShowLocalVideoCmd RefreshImage textJclass ex={0}", ex.Message);
            }

        }

        /// <summary>
        /// Releases the off-screen texture by its stored id; if none was created, this passes -1.
        /// </summary>
        public void DestryImg()
        {
            video.releaseOffScreenTexture(imgPtr);

        }
    }
}
