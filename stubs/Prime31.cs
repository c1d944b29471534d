// Stand-in for Prime31's Etcetera plug-in: there is no store app here, so the request is logged.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void openReviewPageInPlayStore(bool openInBrowser) => Debug.Log("[store] review page, in browser: " + openInBrowser);
    }
}
