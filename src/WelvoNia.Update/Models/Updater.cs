/*
 * Brings the locally installed client up to date: it stops running client processes, reads the
 * installed version from appsettings.json, asks the update API whether a newer build exists, then
 * downloads and SHA1-checks the package. Only then does it clear the install directory, extract
 * the package, recreate shortcuts, launch the client and record the new version. InstallClient is
 * the single entry point and calls the private steps in this fixed order. A failed check or
 * download ends in launching the existing client.
 */
using Newtonsoft.Json.Linq;
using WelvoNia.Common.Models;
using WelvoNia.Common.Utils;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Windows;
using WelvoNia.Services.Common.Log;
using WelvoNia.Update.Resources.Localization;
using WelvoNia.Update.Utils;
using FileUtil = WelvoNia.Update.Utils.FileUtil;

namespace WelvoNia.Update.Models;

public class Updater
{
    private readonly string _installDirectory = $"{Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)}\\AppData\\Local\\Programs\\MITAVIA";
    private const string ApiServer = "https://api.vendor.example";
    private const string MitaviaTempDir = "Temp";
    private const string LogDir = "Logs";
    private static readonly ILogger _logger = new FileLogger(typeof(Updater).FullName!);

    public void InstallClient()
    {
        _logger.Info("Kill mitavia.");
        // Blocks until every process named WelvoNia has been killed, so files in the install
        // directory are not in use when they are deleted and overwritten.
        KillMitavia().Wait();
        var appsettingPath = Path.Combine(_installDirectory, "appsettings.json");
        JObject? configuration = null;
        _logger.Info("Start parsing config file");
        try
        {
            configuration = ConfigurationUtil.GetConfiguration(appsettingPath);
            _logger.Info("parse success.");
        }
        catch
        {

            // A missing or unreadable config is not fatal; configuration stays null and the
            // fallback version below is used.
            _logger.Info("No config File Exist.");
        }
        _logger.Info("Start Install process.");
        var currentVersion = "0.0.0 r0000-0000000";
        if (configuration != null)
            if(configuration["Version"] != null)
                currentVersion = configuration["Version"]!.Value<string>()!;

        UpdateInfo updateInfo = DownloadClient(currentVersion);
        // DownloadClient returns BuildFromApiData(null) for a failed check or download. Here that
        // result, like one without an available update, leads to launching the existing install
        // untouched.
        if (updateInfo == null || !updateInfo.IsUpdateAvaliable)
        {
            StartSoftware();
            return;
        }
        // Runs only after the package has been downloaded and verified, so a failed download never
        // leaves the install directory empty.
        DeleteClient();
       

        //解压缩
        _logger.Info("Trying to unzip new client.");
        UnzipClient(updateInfo.FileName);

        //创建快捷方式
        _logger.Info("Trying to create shortcut.");
        CreateShortcut();

        //删除 Zip 文件
        _logger.Info("Trying to delete zip file.");
        DeleteZipFile(updateInfo.FileName);

        //部署
        _logger.Info("Trying to deploy mitavia.");
        StartSoftware();

        //写入版本信息
        _logger.Info("Trying to write software version.");
        // Recording the version last means a failure in any earlier step leaves the old version in
        // config, so the next run checks for the update again.
        WriteVersionToConfig(updateInfo, configuration, appsettingPath);

        _logger.Info("Done.");
    }

    //强行杀死相关进程
    private async Task KillMitavia()
    {
        var processes = Process.GetProcessesByName("WelvoNia");
        foreach (var p in processes)
        {
            _logger.Info("Kill process: " + p.ProcessName);
            p.Kill();
            // Waits five seconds after each kill, so killing three processes takes about fifteen
            // seconds before InstallClient continues.
            await Task.Delay(5000);
        }
    }
    //删除已存在目录
    private void DeleteClient()
    {
        if (Directory.Exists(_installDirectory))
        {
            var directories = Directory.GetDirectories(_installDirectory);
            foreach (var directory in directories)
            {
                //如果非 Temp 或 Logs 目录, 删除
                if(!directory.Contains(MitaviaTempDir) && !directory.Contains(LogDir))
                    Directory.Delete(directory, true);
            }
            // Top-level files are removed without exception, including appsettings.json; the
            // parsed configuration object stays in memory for WriteVersionToConfig.
            var files = Directory.GetFiles(_installDirectory);
            foreach (var file in files)
                File.Delete(file);
        }
    }
    private void DeleteZipFile(string fileName)
    {
        File.Delete("./" + fileName);
    }

    private void WriteVersionToConfig(UpdateInfo updateInfo, JObject? configuration, string configFilePath)
    {
        if (configuration == null)
        {
            configuration = ConfigurationUtil.GetConfiguration(configFilePath);
        }
        // Overwrites or adds the Version key, and the whole object, including settings read before
        // the wipe, is written back.
        configuration["Version"] = updateInfo.Version;
        ConfigurationUtil.SetConfiguration(configuration, configFilePath);
    }
    private void CreateShortcut()
    {
        var startMenuFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Programs) + "\\示例客户端\\";
        if(!Directory.Exists(startMenuFilePath))
            Directory.CreateDirectory(startMenuFilePath);
        var appShortCutDesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\示例客户端.lnk";
        // Existing shortcuts are deleted first so the new ones point at the freshly extracted
        // executable.
        if (File.Exists(appShortCutDesktopPath))
            File.Delete(appShortCutDesktopPath);
        var appShortCutStartPath = startMenuFilePath + "\\示例客户端.lnk";
        if (File.Exists(appShortCutStartPath))
            File.Delete(appShortCutStartPath);
        FileUtil.CreateShortcut(_installDirectory + "\\WelvoNia.exe", appShortCutDesktopPath, "示例客户端");
        FileUtil.CreateShortcut(_installDirectory + "\\WelvoNia.exe", appShortCutStartPath, "示例客户端");
    }
    /// <summary>
    /// Returns the parsed update info only when the check succeeded and one package URL delivered a
    /// file whose SHA1 matches; every other exit returns BuildFromApiData(null).
    /// </summary>
    private UpdateInfo DownloadClient(string currentVersion)
    {
        UpdateInfo updateInfo = null;
        WebClient client = null;
        var retryTimes = 0;
        //创建连接
        while (true)
        {
            try
            {
                client = new WebClient
                {
                    Encoding = Encoding.UTF8
                };
                break;
            }
            catch (Exception e)
            {
                _logger.Error("Error whild creating web client: " + e.Message);
                retryTimes++;
                if (retryTimes >= 2)
                {
                    MessageBox.Show("无法建立连接，请稍后再试。如果此问题持续出现,请提交日志文件。");
                    Application.Current.Shutdown();
                }
            }
        }
        //从 API 检查是否需要更新
        var apiUrl = ApiServer + "/client/update/check" + "?version=" + currentVersion;
        var dataResult = string.Empty;
        try
        {
            dataResult = client.DownloadString(apiUrl);
        }
        catch (Exception e)
        {
            _logger.Info(e.Message);
            return UpdateInfo.BuildFromApiData(null);
        }
        var result = JObject.Parse(dataResult);
        var resultCode = result["code"].Value<int>();
        // Any code other than 1 is treated as a rejected check: the server's message is shown to
        // the user and no update is applied.
        if (resultCode != 1)
        {
            MessageBox.Show($"{StringResources.FailedOnRequestingUpdate}: {result["message"].Value<string>()}");
            return UpdateInfo.BuildFromApiData(null);
        }
        if(!result["data"].HasValues)
            return UpdateInfo.BuildFromApiData(null);
        updateInfo = UpdateInfo.BuildFromApiData(result["data"]);
        //尝试连接并下载
        var currentDir = "./";
        if (!Directory.Exists(currentDir))
            return UpdateInfo.BuildFromApiData(null);
        var downloadUrls = result["data"]["downloadUrlList"];
        var isDownloadSuccess = false;
        // URLs are tried in listed order, each up to two times; with three URLs at most six
        // downloads run, and the first verified file ends the search.
        foreach (var downloadUrl in downloadUrls)
        {
            var hasRetryTimes = 0;
            var url = downloadUrl.Value<string>();
            //一个服务器尝试两次
            while (true)
            {
                //尝试下载
                try
                {
                    File.Delete(Path.GetTempPath() + "/" + updateInfo.FileName);
                    _logger.Info("Trying to download from " + url.Substring(0, 15));
                    client.DownloadFile(url, Path.GetTempPath() + "/" + updateInfo.FileName);
                    // A hash mismatch is thrown as an exception so it counts as a failed attempt
                    // against this URL, like a network error.
                    if (!HashUtil.CheckFileSha1(Path.GetTempPath() + "/" + updateInfo.FileName, result["data"]["sha1"].Value<string>()))
                    {
                        throw new InvalidDataException($"{StringResources.WrongSHA1Value}");
                    }
                    isDownloadSuccess = true;
                    break;
                }
                catch (Exception e)
                {
                    _logger.Info($"Error while downloading from {url}, reason: {e.Message}.");
                    hasRetryTimes++;
                    if (hasRetryTimes >= 2)
                    {
                        _logger.Info("Trying to download from another server.");
                        break;
                    }
                }
            }
            if (isDownloadSuccess)
            {
                _logger.Info("Download Success");
                break;
            }
        }
        if (!isDownloadSuccess)
            return UpdateInfo.BuildFromApiData(null);
        return updateInfo;
    }
    private void UnzipClient(string filename)
    {
        // Reads the package from the same temp path DownloadClient wrote it to; extraction goes
        // into the install directory that DeleteClient has emptied.
        string zipPath = Path.GetTempPath() + "/" + filename;
        System.IO.Compression.ZipFile.ExtractToDirectory(zipPath, _installDirectory);
        File.Delete(zipPath);
    }

    private void StartSoftware()
    {
        // Launches the client directly rather than through the shell, with its own folder as
        // working directory so relative paths inside it resolve there.
        Process.Start(new ProcessStartInfo
        {
            FileName = Path.Combine(_installDirectory, "WelvoNia.exe"),
            ErrorDialog = true,
            UseShellExecute = false,
            RedirectStandardError = false,
            RedirectStandardOutput = false,
            WorkingDirectory = _installDirectory
        });
    }
}
