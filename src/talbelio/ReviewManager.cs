/*
 * Asks for a review and opens the store page. Here both open the store page, and a review can be
 * asked once Init has run.
 */
using UnityEngine;

namespace talbelio
{
    //! レビューを管理するクラス
    public static class ReviewManager
    {
        //! ストアのページ（仮のアドレス）
        public const string STORE_URL = "https://www.publisher.example/app";

        static bool isInit;

        public static void Init()
        {
            isInit = true;
        }

        //! アプリ内でレビューを頼めるか
        public static bool CanReviewInApp
        {
            get { return isInit; }
        }

        public static void OpenReview()
        {
            OpenStore();
        }

        public static void OpenStore()
        {
            Application.OpenURL(STORE_URL);
        }
    }
}
