/*
 * Configures an app head on top of the shared BriviRel.Core.App. At startup it picks server
 * endpoint variants, merges the light palette and the shared styles, starts App Center analytics
 * and crash reporting, and then opens either the local-database setup page or the login page.
 * RegisterTypes adds the head's three palettes to the container by theme name and sets the app
 * type and system name. Incoming app links are filtered by host and by their first path segment.
 */
using System;
using System.CodeDom.Compiler;

using Xamarin.Forms;
using Prism;
using Prism.Ioc;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using System.Web;
using System.Collections.Specialized;
using BriviRel.Core.Views;
using BriviRel.Core;
using BriviRel.Entities;
using BriviRel.Utilities.Constant;
using BriviRel.Utilities.Enums;
using BriviRel.Utilities.Extensions;
using static BriviRel.Core.App;

namespace BriviRel
{
    public class SyviNex : BriviRel.Core.App
    {
        public SyviNex(IPlatformInitializer initializer) : base(initializer) { }

        /// <summary>
        /// Base initialization runs first, and the styles are merged before navigation, so the
        /// first page can find them when it is built.
        /// </summary>
        protected async override void OnInitialized()
        {
            base.OnInitialized();

            #region Host

            // Chooses which variant of each server endpoint the shared config uses; the backup
            // endpoint is stored as the enum's description string, not as the enum.
            ServerConfig.ServerCenterHubType = ServerCenterHubIPTypes.Primary;
            ServerConfig.ServerVehicleOnlineHubType = ServerVehicleOnlineHubTypes.Secondary;
            ServerConfig.ApiEndpointTypes = ApiEndpointTypes.Secondary;
            ServerConfig.ApiEndpointBackup = ApiEndpointBackupTypes.Secondary.ToDescription();

            #endregion

            // Only the light palette is merged here; the dark and custom palettes are only
            // registered in the container below.
            Current.Resources.MergedDictionaries.Add(new Styles.LightColor());
            Current.Resources.MergedDictionaries.Add(new Core.Styles.Styles());

            /* APP CENTER */
            Microsoft.AppCenter.AppCenter.Start("ios=<ios-app-secret>;android=<android-app-secret>", typeof(Analytics), typeof(Crashes));

            // IsFistInstallApp false or IsChangeDataLocalDB true leads to InsertLocalDBPage; only
            // the pair true and false reaches LoginPage.
            if (!Settings.IsFistInstallApp || Settings.IsChangeDataLocalDB)
            {
                await NavigationService.NavigateAsync($@"{nameof(InsertLocalDBPage)}");
            }
            else
            {
                await NavigationService.NavigateAsync($@"{nameof(LoginPage)}");
            }

        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            base.RegisterTypes(containerRegistry);
            // The head's palettes stand under the theme names that IThemeServices.ChangeTheme resolves.
            containerRegistry.Register<ResourceDictionary, Styles.LightColor>(Core.Themes.Theme.Light.ToString());
            // Each key must equal the theme enum's ToString() exactly, or resolving that theme by
            // name finds nothing.
            containerRegistry.Register<ResourceDictionary, Styles.DarkColor>(Core.Themes.Theme.Dark.ToString());
            containerRegistry.Register<ResourceDictionary, Styles.Custom>(Core.Themes.Theme.Custom.ToString());
            AppType = AppType.VALNEFEN;
            // The system name comes from the same VALNEFEN value's description, which keeps it
            // consistent with AppType.
            StaticSettings.SystemName = AppType.VALNEFEN.ToDescription();
        }

        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            // The match is case-insensitive and uses EndsWith, so subdomains of this host also
            // pass.
            if (uri.Host.EndsWith("gps.tracker.example", StringComparison.OrdinalIgnoreCase))
            {
                if (uri.Segments != null && uri.Segments.Length >= 2)
                {
                    string firstPath = uri.Segments[1].Replace("/", "");
                    NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
                    switch (firstPath)
                    {
                        case "depplink":
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
