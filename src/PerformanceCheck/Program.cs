/*
 * Asks the user whether to turn on performance monitoring and stores the answer as three registry
 * values under HKEY_LOCAL_MACHINE. Main picks the dialog language from the first argument, then
 * calls Check64bitOs to choose between the WOW6432Node path and the plain Software path. It then
 * shows a Yes/No message box and writes 1 or 0 to all three value names. Nothing is shared between
 * the methods except Check64bitOs's return value.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PerformanceCheck
{
    internal class Program
    {
        private static void Main( string[] args )
        {
            string language = "";
            // Only the first argument is read. "jp" becomes "ja" and "ux" stays "ux". Anything
            // else, including no argument at all, falls back to "en".
            if ( args.Length > 0 && args[0].Equals("jp") )
            {
                language = "ja";
            }
            else if ( args.Length > 0 && args[0].Equals("ux") )
            {
                language = "ux";
            }
            else
            {
                language = "en";
            }

            //ユーザーのパフォーマンスチェック機能利用設定を監視画面記憶キーに設定
            string registryLocalMachinePath = "";
            // On a 64-bit OS the key sits under WOW6432Node. Within either branch, "ja" selects
            // one vendor key, and both "ux" and "en" select the other.
            if ( Check64bitOs() )
            {
                if ( language.Equals("ja") )
                {
                    registryLocalMachinePath = @"HKEY_LOCAL_MACHINE\Software\WOW6432Node\Lorvolin\ASM300";
                }
                else
                {
                    registryLocalMachinePath = @"HKEY_LOCAL_MACHINE\Software\WOW6432Node\garsaVik\ASM300";
                }
            }
            else
            {
                if ( language.Equals("ja") )
                {
                    registryLocalMachinePath = @"HKEY_LOCAL_MACHINE\Software\Lorvolin\ASM300";
                }
                else
                {
                    registryLocalMachinePath = @"HKEY_LOCAL_MACHINE\Software\garsaVik\ASM300";
                }
            }

            string keyname1 = "PerformanceCheckDefault";
            string keyname2 = "PerformanceCheck";
            string keyname3 = "PerformanceLimitMessage";

            DialogResult dialogResult = DialogResult.None;

            // "ux" shares the registry key of "en" but shows the Japanese dialog text.
            if ( language.Equals("ja") || language.Equals("ux") )
            {
                // Button2 is the default, so pressing Enter answers No.
                dialogResult = MessageBox.Show(
                    "PC及び本ソフトウェアのパフォーマンス監視機能をVer4.40で追加しました。\r\n" +
                    "PCのリソースや本ソフトウェアの性能が一定の条件を超えるとメッセージを\r\n" +
                    "表示する機能です。\r\n" +
                    "パフォーマンス監視機能をオンにしますか？\r\n" +
                    "（オフを選択しても、システム設定で変更することは可能です。）",
                    "確認",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2 );
            }
            else
            {
                dialogResult = MessageBox.Show(
                    "The function that monitors performance of the PC and this software is added in version 4.40.\r\n" +
                    "This function displays a message when the performance of the PC or this software exceeds a certain condition.\r\n" +
                    "Would you like to turn the performance monitoring function on?\r\n" +
                    "(It is possible to change on the system setting even after selecting “OFF”.)",
                    "Confirmation",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2 );
            }

            // Any result other than Yes writes 0. Registry.SetValue creates the key if it is
            // missing and stores each int as a DWORD.
            if ( dialogResult == DialogResult.Yes )
            {
                Registry.SetValue( registryLocalMachinePath, keyname1, 1 );
                Registry.SetValue( registryLocalMachinePath, keyname2, 1 );
                Registry.SetValue( registryLocalMachinePath, keyname3, 1 );
            }
            else
            {
                Registry.SetValue( registryLocalMachinePath, keyname1, 0 );
                Registry.SetValue( registryLocalMachinePath, keyname2, 0 );
                Registry.SetValue( registryLocalMachinePath, keyname3, 0 );
            }
        }

        /// <summary>
        /// Returns false on any non-NT platform. On NT it reads the machine-level
        /// PROCESSOR_ARCHITECTURE: null or "x86" counts as 32-bit, and any other value, such as
        /// "AMD64", counts as 64-bit.
        /// </summary>
        private static bool Check64bitOs()
        {
            if ( Environment.OSVersion.Platform == PlatformID.Win32NT )
            {
                string ret = Environment.GetEnvironmentVariable
                    ("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine);
                if (ret == null || ret == "x86")
                {
                    // 32bitOS
                    return false;
                }
                else
                {
                    // 64bitOS
                    return true;
                }
            }
            return false;
        }
    }
}
