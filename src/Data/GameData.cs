/*
 * Keeps global game settings as static fields: version numbers, the reference 720 by 1280 screen,
 * touch bounds, UI scale factors, and starting values that DataTableManager fills from the loaded
 * table. setGameScreen rescales the screen-dependent fields once from the real resolution.
 */
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    public class GameData
    {

        ///////////////////////////////////////
        //	앱 버전
        public static int VERSION = 1;
        /// <summary>
        /// BundleManager copies this into its Version when offline, which steers the load to the
        /// packaged table.
        /// </summary>
        public static int TABLE_VERSION = 1;

        public static int FRAME = 60;

        public static float RATE_WIDTH;    
        public static float RATE_HEIGHT;

        public static int SCREEN_HEIGHT = 1280;
        public static int SCREEN_WIDTH = 720;

        public static int MENU_TOUCH_Y_MIN = 560;
        public static int MENU_TOUCH_Y_MAX = 1093;

        public static int GAME_TOUCH_Y_MIN = 220;
        public static int GAME_TOUCH_Y_MAX = 1093;

        public static float SCALE_X = 1;
        public static float SCALE_Y = 1;
        public static float MATCH_OF_SCALER = 1;

        ///////////////
        // 초기화 시 받아올 데이터들
        public static double INIT_GOLD;
        public static int INIT_CASH;
        public static float STERN_PROBABILITY = 0.1f;
        public static int AD_ELF_GOLD;
        public static int AD_SHOP_GOLD;

        static bool m_bLoad = false;

        public static void setGameScreen(int nWidth, int nHeight)
        {
            // Only the first call has effect; a second would multiply the touch bounds by the
            // ratio again.
            if (m_bLoad) return;

            RATE_WIDTH = nWidth / 720.0f;
            RATE_HEIGHT = nHeight / 1280.0f;

            SCREEN_WIDTH = nWidth;
            SCREEN_HEIGHT = nHeight;

            // Example: at a height of 1920, RATE_HEIGHT is 1.5 and 560 becomes 840.
            MENU_TOUCH_Y_MIN = (int)(MENU_TOUCH_Y_MIN * RATE_HEIGHT);
            MENU_TOUCH_Y_MAX = (int)(MENU_TOUCH_Y_MAX * RATE_HEIGHT);

            GAME_TOUCH_Y_MIN = (int)(GAME_TOUCH_Y_MIN * RATE_HEIGHT);
            GAME_TOUCH_Y_MAX = (int)(GAME_TOUCH_Y_MAX * RATE_HEIGHT);

            // Example: 1080x2340 gives RATE_WIDTH 1.5 and RATE_HEIGHT 1.828125. Width has the
            // smaller ratio, so MATCH_OF_SCALER is 0 and realh_lot_of_ow is 1280*1080/720 = 1920.
            // That makes SCALE_X 1 and SCALE_Y 2340/1920 = 1.21875. 1080x1920 has equal ratios and
            // leaves both scales at 1.
            float realw_lot_of_oh = 720.0f * nHeight / 1280.0f;
            float realh_lot_of_ow = 1280.0f * nWidth / 720.0f;

            if (RATE_WIDTH < RATE_HEIGHT)
            {
                realw_lot_of_oh = nWidth;

                MATCH_OF_SCALER = 0;
            }
            else if (RATE_WIDTH > RATE_HEIGHT)
            {
                realh_lot_of_ow = nHeight;

                MATCH_OF_SCALER = 1;
            }
            else
            {
                realw_lot_of_oh = nWidth;
                realh_lot_of_ow = nHeight;
            }

            SCALE_X = nWidth / realw_lot_of_oh;
            SCALE_Y = nHeight / realh_lot_of_ow;

            m_bLoad = true;
        }
    }

}
