/*
 * Holds an empty initialisation method and a private check for whether the user configuration file
 * exists in isolated storage.
 */
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    public class UserConfig
    {

        public static void InitUserConfig()
        {

        }

        private static bool IsUserConfigFileExist()
        {
            return StoreManager.IsFileExist(SystemConfig.UserConfigFileName);
        }
    }
}
