using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace GALDERO.Observatory;

/// <summary>
/// Checks for new versions of the plugin.
/// </summary>
public class VersionChecker
{
	private Logger logger;
	private HttpClient httpClient;

	private string baseAPIURL = ObservatoryUris.ApiUrl;
	private string baseURL = ObservatoryUris.StaticSiteUrl;

	/// <summary>
	/// Constructor for the VersionChecker.
	/// </summary>
	public VersionChecker() { }

	/// <summary>
	/// Constructor for the VersionChecker.
	/// </summary>
	/// <param name="theLogger"></param>
	/// <param name="theHttpClient"></param>
	public VersionChecker(Logger theLogger, HttpClient theHttpClient)
	{
		this.logger = theLogger;
		this.httpClient = theHttpClient;
	}

	/// <summary>
	/// Checks for the latest version of the plugin.
	/// </summary>
	/// <param name="plugin"></param>
	/// <param name="coreVersion"></param>
	/// <param name="includeBeta"></param>
	/// <returns></returns>
	public async Task<Version> GetLatestVersion(string plugin, string coreVersion, bool includeBeta)
	{
		var version = new Version(0, 0, 0, 0);

		try
		{
			var URL = string.Concat([this.baseAPIURL, "?plugin=", plugin, includeBeta ? "&preminor=true" : "", "&corever=", coreVersion]);
			var response = await this.httpClient.GetAsync(URL);

			//read the content
			var apiResult = await response.Content.ReadAsStringAsync();
			if (!response.IsSuccessStatusCode)
			{
				this.logger.WriteLog("Error response from API: " + response.StatusCode.ToString() + " - " + response.ReasonPhrase, LogLevel.Error);
				return version;
			}
			else if (string.IsNullOrEmpty(apiResult))
			{
				this.logger.WriteLog("Empty response from API!", LogLevel.Error);
				return version;
			}
			else if (apiResult == "")
			{
				this.logger.WriteLog("Empty response from API!", LogLevel.Error);
				return version;
			}
			else if (apiResult == "error")
			{
				this.logger.WriteLog("Empty response from API!", LogLevel.Error);
				return version;
			}

			PluginVersion pluginVersion = JsonSerializer.Deserialize<PluginVersion>(apiResult) ?? default;

			version = new Version(pluginVersion.Version);
			this.logger.WriteLog($"Next release: {version}");
		}
		catch (Exception ex)
		{
			this.logger.WriteException("Error occurred when fetching latest version from API", ex);
		}

		return version;
	}

	/// <summary>
	/// Attempts to download the latest version of the plugin.
	/// This method will download the latest version of the plugin into the plugin folder,
	/// unless that version has already been downloaded.
	/// </summary>
	/// <param name="plugin"></param>
	/// <param name="pluginName"></param>
	/// <param name="version"></param>
	/// <returns></returns>
	public bool AttemptDownload(string plugin, string pluginName, string version)
	{
		var downloadSuccessful = false;

		try
		{
			var downloadURL = new Uri(string.Concat([this.baseURL, "/releases/download/", plugin, "/", version]));

			// find any existing downloaded zips of this version
			var pluginFolder = Path.Combine(AppContext.BaseDirectory, "plugins");
			var filePath = Path.Combine(pluginFolder, pluginName + "_v" + version + ".zip");
			var existingZipFiles = new DirectoryInfo(pluginFolder).GetFiles("*.zip").Where(p => p.Name.StartsWith(pluginName + "_v" + version)).ToList();

			if (existingZipFiles.Count > 0)
			{
				this.logger.WriteLog($"Update for {pluginName} already downloaded: {existingZipFiles[0].Name}.");
				return true;
			}

			using (var client = new WebClient())
			{
				try
				{
					client.DownloadFile(downloadURL, filePath);
					if (File.Exists(filePath))
					{
						var fileInfo = new FileInfo(filePath);
						this.logger.WriteLog($"Downloaded {fileInfo.Name} with {fileInfo.Length} bytes");
						downloadSuccessful = true;
					}
					else
					{
						this.logger.WriteLog("Downloaded file " + filePath + " not found.");
					}
				}
				catch (Exception ex) { this.logger.WriteException("Error downloading new version", ex); }
			}
		}
		catch (Exception ex) { this.logger.WriteException("Error preparing download of new version", ex); }

		return downloadSuccessful;
	}

	/// <summary>
	/// Checks for a new version of the plugin. If an update is available, it will download the update.
	/// This method will also check if the plugin is the latest version and will set the result accordingly.
	/// Beta versions are included in the check when requested.
	/// </summary>
	/// <param name="installUpdates"></param>
	/// <param name="installBetas"></param>
	/// <param name="uRLName"></param>
	/// <param name="pluginShortname"></param>
	/// <param name="currentVersion"></param>
	/// <param name="coreVersion"></param>
	/// <returns></returns>
	public async Task<VersionCheckerResult> CheckForNewVersion(bool installUpdates, bool installBetas, string uRLName, string pluginShortname, Version currentVersion, string coreVersion)
	{
		var result = VersionCheckerResult.None;

		try
		{
			logger.WriteLog($"Starting version check for plugin: {uRLName}. Installed Version: {currentVersion}. Core: {coreVersion}", LogLevel.Info);
			var latestVersion = await GetLatestVersion(uRLName, coreVersion, installBetas);

			if (currentVersion < latestVersion)
			{
				if (installUpdates)
				{
					this.logger.WriteLog("Downloading latest version.");
					if (AttemptDownload(uRLName, pluginShortname, latestVersion.ToString()))
						result = VersionCheckerResult.UpdateDownloaded;
					else
						result = VersionCheckerResult.UpdateAvailable;
				}
				else
				{
					result = VersionCheckerResult.UpdateAvailable;
				}
			}
		}
		catch (Exception ex) { this.logger.WriteException("Error occurred checking for new version", ex); }

		return result;
	}
}

/// <summary>
/// Object for deserializing the plugin version from JSON.
/// </summary>
public class PluginVersion
{
	/// <summary>
	/// Gets or sets the version of the plugin.
	/// </summary>
	[JsonPropertyName("version")]
	public string Version { get; set; }
}
