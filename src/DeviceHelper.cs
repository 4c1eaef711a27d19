/*
 * Answers both device checks with false and fixes the application's target frame rate at 60.
 */
using UnityEngine;

public class DeviceHelper {
    public static bool IsOldDevice() {
        return false;
    }

    public static bool PreventAntialiasing() {
        return false;
    }

        public static void SetTargetFrameRate()
    {
           Application.targetFrameRate = 60;
    }
}
