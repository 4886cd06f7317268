#if UNITY_ANDROID
using UnityEngine;

namespace ByteDance.Union
{
    // 关闭事件回调
    public sealed class AdDislike
    {
        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad)
        {
            this.ad = ad;
        }

        /// <summary>
        /// 调用这个方法
        /// 弹出关闭弹窗并自动处理点击选项
        /// </summary>
        public void ShowDislikeDialog()
        {
            ad.Call("showDislikeDialog");
        }

        /// <summary>
        /// 如果不调用showDislikeDialog方法
        /// 那么设置这个调用回调方法，自定义对话框
        /// </summary>
        /// <param name="listener"></param>
        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            DislikeInteractionCallback callback = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", callback);
        }
    }
}
#endif
