/*
 * Opens the page for updating the app: the Play Store link in production builds, the other
 * configured link otherwise. An empty link opens nothing.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class RedirectToUpdateSite : Command
    {
        [Inject]
        public ISettings settings { get; set; }

        public override void Execute()
        {
            string url = string.Empty;

            if (BuildEnvironmentConfig.current.buildEnvironment == BuildEnvironmentTypeId.Production)
            {
                url = settings.urlPlayStore;
            }
            else
            {
                url = settings.urlHockeyAndroid;
            }

            if (url != string.Empty)
            {
                Application.OpenURL(url);
            }
        }
    }
}
