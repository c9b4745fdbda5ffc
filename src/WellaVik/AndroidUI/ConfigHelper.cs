/*
 * Always reports the configuration name PROD, whatever the build.
 */
using System;

namespace WellaVik.AndroidUI
{
    public static class ConfigHelper
    {                      
        public static String GetConfigName()
        {
            return "PROD";
        }
    }
}
