/*
 * Checks that this machine and the unpacked folder can run the bundled Python app, then starts the
 * windowless interpreter on it without waiting. Each failed check throws, and the catch blocks
 * show the message in a dialog, so the first failure stops the launch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal static class Launcher {
    [STAThread]
    private static void Main(string[] args) {
        string root = AppDomain.CurrentDomain.BaseDirectory;
        Application.EnableVisualStyles();
        try {
            // Both a 64-bit process and Windows major version 10 or later are required.
            if (!Environment.Is64BitProcess || Environment.OSVersion.Version.Major < 10) {
                throw new Exception("此版本适用于 Windows 10 / 11 的 Intel、AMD 64 位电脑。");
            }
            if (!IsProcessorFeaturePresent(13)) {
                throw new Exception("此处理器缺少运行所需的 SSE3 指令集。");
            }

            string python = Path.Combine(root, "runtime", "pythonw.exe");
            string app = Path.Combine(root, "app", "desktop.pyw");
            if (!File.Exists(python) || !File.Exists(app) || !Directory.Exists(Path.Combine(root, "upstream", "models"))) {
                throw new Exception("请先将压缩包完整解压，再打开解压文件夹中的“OpenOCR.exe”。");
            }

            string dataDir = Path.Combine(root, "app", "data");
            Directory.CreateDirectory(dataDir);
            // A uniquely named probe file shows dataDir is writable; DeleteOnClose removes it once
            // the using block ends, and a denied write reaches the UnauthorizedAccessException
            // handler.
            string probe = Path.Combine(dataDir, ".write-check-" + Guid.NewGuid().ToString("N"));
            using (FileStream stream = new FileStream(probe, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose)) {
            }

            // -I isolates Python from user environment settings, -B skips writing bytecode, and -X
            // utf8 forces UTF-8 mode.
            string arguments = "-I -B -X utf8 \"" + app + "\"";
            foreach (string arg in args) {
                // Only arguments naming existing files are forwarded, as quoted absolute paths.
                if (File.Exists(arg)) {
                    arguments += " \"" + Path.GetFullPath(arg) + "\"";
                }
            }

            ProcessStartInfo info = new ProcessStartInfo(python, arguments);
            info.WorkingDirectory = root;
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            Process.Start(info);
        } catch (UnauthorizedAccessException) {
            MessageBox.Show("请将整个软件文件夹解压到有写入权限的位置，例如桌面、文档或个人磁盘文件夹。", "OpenOCR", MessageBoxButtons.OK, MessageBoxIcon.Information);
        } catch (Exception error) {
            MessageBox.Show(error.Message, "OpenOCR 启动提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    [DllImport("kernel32.dll")]
    private static extern bool IsProcessorFeaturePresent(uint feature);
}
