using System;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Web;
using System.Web.Mvc;

// ReSharper disable InconsistentNaming

namespace Kommune247.Controllers
{
    /// <summary>
    /// Starts an eDocument kommune247 session
    /// </summary>
    public class StartController : Controller
    {
        /// <summary>
        /// Starts a new case view
        /// </summary>
        /// <param name="customerId">The client's customer id</param>
        /// <returns></returns>
        public ActionResult Cases(string customerId)
        {
            // The case view is the Index view with no form or reference id.
            return Index(customerId);
        }
        /// <summary>
        /// Starts a new form view
        /// </summary>
        /// <param name="customerId">The client's customer id</param>
        /// <param name="formId">The id of the form to startup</param>
        /// <returns></returns>
        public ActionResult Form(string customerId, string formId = null)
        {
            // This renders the same Index view with the form id passed through.
            return Index(customerId, formId);
        }
        /// <summary>
        /// Main frontpage
        /// </summary>
        /// <param name="customerId">The client's customer id</param>
        /// <param name="formId">Optional id of the form to initialize into.</param>
        /// <param name="refId">Optional query reference</param>
        /// <returns></returns>
        public ActionResult Index(string customerId, string formId = null, string refId = null)
        {
            ViewBag.siteroot = GetFullSiteRoot();
            ViewBag.customerId = customerId;
            
            // is this a preview? if so we don't want to have the original formid in the context
            if (Request?.Url?.Query.Contains("preview") == true)
                ViewBag.previewId = string.IsNullOrEmpty(formId) ? string.Empty :  formId;
            else
                ViewBag.formId = string.IsNullOrEmpty(formId) ? string.Empty : formId;

            ViewBag.refId = string.IsNullOrEmpty(refId) ? string.Empty : refId;
            
            // set global variables
            ViewBag.apiUrl = ConfigurationManager.AppSettings["eDocument.Api.Url"];
            // Convert.ToInt32 returns 0 for a missing key and throws FormatException for
            // non-numeric text.
            ViewBag.idleTimeoutMinutes = Convert.ToInt32(ConfigurationManager.AppSettings["idleTimeoutMinutes"]);
            ViewBag.idleTimeoutWarningMinutes = Convert.ToInt32(ConfigurationManager.AppSettings["idleTimeoutWarningMinutes"]);
            ViewBag.idPortenProfileUrl = ConfigurationManager.AppSettings["idPortenProfileUrl"];

            // check if there is client override available
            var clientUrl = ConfigurationManager.AppSettings["k24ClientUrl"];
            // The product version goes into "?ver=" so each new build gives the script and style
            // URLs a different query string.
            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            if (!string.IsNullOrEmpty(clientUrl))
            {
                // When "k24ClientUrl" is set, the "css" and "js" cookies are never read.
                ViewBag.k247jsurl = clientUrl + "/k247.min.js?ver=" + version;
                ViewBag.k247cssurl = clientUrl + "/k247.min.css?ver=" + version;
            }
            else
            {
                // check the cookies, which may only point inside this site
                var cssurl = Request.Cookies.Get("css")?.Value;
                if (string.IsNullOrWhiteSpace(cssurl) || !cssurl.StartsWith(ViewBag.siteroot + "/"))
                {
                    cssurl = ViewBag.siteroot + "/prod/k247.min.css?ver=" + version;
                }
                var jsurl = Request.Cookies.Get("js")?.Value;
                if (string.IsNullOrWhiteSpace(jsurl) || !jsurl.StartsWith(ViewBag.siteroot + "/"))
                {
                    jsurl = ViewBag.siteroot + "/prod/k247.min.js?ver=" + version;
                }
                ViewBag.k247jsurl = jsurl;
                ViewBag.k247cssurl = cssurl;
            }
                        
            // examine other settings
            bool hideHeader;if (!bool.TryParse(ConfigurationManager.AppSettings["hideHeader"], out hideHeader)) hideHeader = false; ViewBag.hideHeader =  hideHeader.ToString().ToLowerInvariant();
            bool hideFooter; if (!bool.TryParse(ConfigurationManager.AppSettings["hideFooter"], out hideFooter)) hideFooter = false; ViewBag.hideFooter = hideFooter.ToString().ToLowerInvariant();
            bool hideSaveButton; if (!bool.TryParse(ConfigurationManager.AppSettings["hideSaveButton"], out hideSaveButton)) hideSaveButton = false; ViewBag.hideSaveButton =  hideSaveButton.ToString().ToLowerInvariant();
            bool hideAbortButton; if (!bool.TryParse(ConfigurationManager.AppSettings["hideAbortButton"], out hideAbortButton)) hideAbortButton = false; ViewBag.hideAbortButton =  hideAbortButton.ToString().ToLowerInvariant();
            bool hideSummary; if (!bool.TryParse(ConfigurationManager.AppSettings["hideSummary"], out hideSummary)) hideSummary = false; ViewBag.hideSummary =  hideSummary.ToString().ToLowerInvariant();
            bool skipPrompt; if (!bool.TryParse(ConfigurationManager.AppSettings["skipPrompt"], out skipPrompt)) skipPrompt = false; ViewBag.skipPrompt =  skipPrompt.ToString().ToLowerInvariant();
            bool skipReadAndAcceptedPrivacy; if (!bool.TryParse(ConfigurationManager.AppSettings["skipReadAndAcceptedPrivacy"], out skipReadAndAcceptedPrivacy)) skipReadAndAcceptedPrivacy = false; ViewBag.skipReadAndAcceptedPrivacy =  skipReadAndAcceptedPrivacy.ToString().ToLowerInvariant();
            bool useDatabaseSystemTexts; if (!bool.TryParse(ConfigurationManager.AppSettings["useDatabaseSystemTexts"], out useDatabaseSystemTexts)) useDatabaseSystemTexts = false; ViewBag.useDatabaseSystemTexts =  useDatabaseSystemTexts.ToString().ToLowerInvariant();

            // Relative API paths are appended directly, so the base URL must end with "/".
            if (!ViewBag.apiUrl.EndsWith("/")) ViewBag.apiUrl += "/";
            return View("Index");
        }

        private static string GetFullSiteRoot(bool includeApplicationPath = true)
        {
            // Callers add "/" themselves, so the trailing slash removed below must stay removed.
            string url = System.Web.HttpContext.Current.Request.Url.Scheme + "://" +
                   System.Web.HttpContext.Current.Request.Url.Host +
                   (System.Web.HttpContext.Current.Request.Url.IsDefaultPort ? string.Empty : ":" + System.Web.HttpContext.Current.Request.Url.Port) +
                   (includeApplicationPath ? System.Web.HttpContext.Current.Request.ApplicationPath : null);

            // Remove the end / if it exists.
            if (url.EndsWith("/")) url = url.Remove(url.Length - 1, 1);
            return url;
        }

        /// <summary>
        /// Previews a cached pdf
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="formId"></param>
        public ActionResult Pdf(string customerId, string formId)
        {
            ViewBag.customerId = customerId;
            ViewBag.formId = formId;
            return View("Pdf");
        }
    }
}
