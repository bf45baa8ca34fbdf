/*
 * A single lazily created helper instance supports a hotkey utility's UI. It reads a brand name
 * from the registry, using the 32-bit view on 64-bit Windows, works out the install folder, gets
 * shell icons through a system image list, lists optical drives with their volume labels via WMI,
 * and scales WinForms controls for display DPI. SetDpi stores the DPI and its ratio to 96, and the
 * size, point, font and control scaling methods all read that ratio. SetDpi must run before
 * scaling, because until then dRatio is zero. DPIAwareChecking can switch scaling off.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Management;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
namespace HKeyUI
{
	class SUtil
	{
		// ********************
		// members
		// ********************
		private static SUtil instance;
		private SysImageList sysIls; 
		/// <summary>
		/// Zero means not yet known, and getDPI caches the queried value here.
		/// </summary>
		private int iDPI;
		/// <summary>
		/// Ratio of the DPI to 96, set only by SetDpi; for example 144 DPI gives 1.5.
		/// </summary>
		private double dRatio;
		/// <summary>
		/// When false, TransDPI returns its input unchanged, so sizes, points and fonts are not
		/// scaled.
		/// </summary>
		public bool bDPITransfer;
		// ********************
		// Win32 API
		// ******************** 
		[DllImportAttribute("User32.dll")]
		public static extern int GetDC(int hWnd);//-----------------get DC
		[DllImportAttribute("GDI32.dll")]
		public static extern int GetDeviceCaps(int hdc, int nIndex);//get DPI
		[DllImportAttribute("User32.dll")]
		public static extern int ReleaseDC(int hWnd, int hDC);
		
		// ********************
		// public methods
		// ********************
		public static SUtil GetInstance()
		{
			if (instance == null)
			{
				instance = new SUtil();
			}
			return instance;
		}

		public SUtil()
		{
			this.iDPI = 0;
			sysIls = new SysImageList(SysImageListSize.extraLargeIcons);
			bDPITransfer = true;
		}

		public string GetBrandName()
		{
			// The default is returned when the key or value is missing, when the value is empty,
			// or when any exception occurs.
			string strBrandName="Alririo";
			try
			{
				string strKEY = "SOFTWARE\\OEM\\Hotkey Utility";
				// On 64-bit Windows the 32-bit registry data sits under Wow6432Node.
				if (Is64Bit())
				{
					strKEY = "SOFTWARE\\Wow6432Node\\OEM\\Hotkey Utility";
				}
				RegistryKey r = Registry.LocalMachine.OpenSubKey(strKEY,false);
				if (r != null && r.GetValue("Manufacturer_Name") != null)
				{
					strBrandName = r.GetValue("Manufacturer_Name").ToString();
				}
				if (r != null)
				{
					r.Close();
				}
				if (strBrandName == "")
				{
					strBrandName = "Alririo";
				}
			}
			catch (System.Exception e)
			{
				HKLogger.GetInstance().WriteLog("[GetBrandName()] exception: " + e.StackTrace);
				strBrandName = "Alririo";
			}
			return strBrandName;
		}
		/// <summary>
		/// get file icon
		/// </summary>
		/// <param name="sFileName"></param>
		/// <returns></returns>
		public Icon GetFileIcon(string sFileName)
		{
			int iIconIndex = sysIls.IconIndex(sFileName);
			return sysIls.Icon(iIconIndex);
		}
		/// <summary>
		/// get app path
		/// </summary>
		/// <returns></returns>
		public string GetAppDirPath()
		{
			// The assembly CodeBase is a file URI, so the directory comes back with a "file:\"
			// prefix, which is removed when present.
			string sTemp = Path.GetDirectoryName(System.Reflection.Assembly.GetAssembly(typeof(MainForm)).CodeBase);
			if (sTemp.Substring(0, 6).Equals("file:\\"))
			{
				sTemp = sTemp.Remove(0, 6);
			}
			HKLogger.GetInstance().WriteLog("[Path.GetDirectoryName] " + sTemp);
			// When the path is empty or not under Program Files, it is rebuilt, for example as
			// "C:\Program Files (x86)\<brand>\Hotkey Utility" on 64-bit Windows.
			if (sTemp == "" || !sTemp.Contains("Program Files"))
			{
				if (Is64Bit())
				{
					sTemp = System.Environment.GetEnvironmentVariable("ProgramFiles(x86)");
				}
				else
				{
					sTemp = System.Environment.GetEnvironmentVariable("ProgramFiles");
				}
				sTemp = sTemp + "\\" + GetBrandName() + "\\Hotkey Utility";
				HKLogger.GetInstance().WriteLog("[Environment.GetEnvironmentVariable] " + sTemp);
			}
			return sTemp;
		}
		/// <summary>
		/// x64 or x86
		/// </summary>
		/// <returns></returns>
		public bool Is64Bit()
		{
			// The ProgramFiles(x86) variable exists only on 64-bit Windows, so a null or empty
			// value is read as 32-bit.
			if(System.Environment.GetEnvironmentVariable("ProgramFiles(x86)") == null)
			{
				return false;
			}
			if (System.Environment.GetEnvironmentVariable("ProgramFiles(x86)") == "")
			{
				return false;
			}
			return true;
		}
		//get DPI per inch
		public int getDPI()
		{
			if (iDPI != 0)
			{
				return iDPI;
			}
			// Handle 0 gets the device context of the whole screen, and it is released after the
			// query.
			int hWindowDC = GetDC(0);
			if (hWindowDC != 0)
			{
				// 88 is LOGPIXELSX, the horizontal pixels per logical inch. This does not update
				// dRatio; only SetDpi does.
				iDPI = GetDeviceCaps(hWindowDC, 88);
				ReleaseDC(0, hWindowDC);
			}
			return iDPI;
		}

		public ArrayList GetCurrentODDs()
		{
			ArrayList resultList = new ArrayList();
			try
			{
				string queryStr = "SELECT * FROM Win32_CDROMDrive";
				WqlObjectQuery query = new WqlObjectQuery(queryStr);
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
				using (ManagementObjectCollection moCol = searcher.Get())
				foreach (System.Management.ManagementObject mo in moCol)
				{
					// Id holds the drive letter, such as "D:". Drives without one are logged and
					// skipped.
					if (mo["Id"] != null)
					{
						ODDItem item = new ODDItem();
						item.sLetter = mo["Id"].ToString();
						item.sName = GetVolumeLabel(item.sLetter);
						resultList.Add(item);
					}
					else
					{
						HKLogger.GetInstance().WriteLog("[SUtil.GetCurrentODD] the odd" + mo["Caption"] + " have no id");
					}
				}
			}
			catch(System.Exception e)
			{
				HKLogger.GetInstance().WriteLog("[SUtil.GetCurrentODD]\t" + e.ToString());
			}
			return resultList;
		}

		public string GetVolumeLabel(string sLetter)
		{
			string sLabel = "";
			// Win32_Volume names end in a backslash, for example "D:\", so the letter is extended
			// to match.
			sLetter += "\\";
			try
			{
				string queryStr = "Select DeviceID,Name,Label From Win32_Volume ";
				WqlObjectQuery query = new WqlObjectQuery(queryStr);
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
				using (ManagementObjectCollection moCol = searcher.Get())
				foreach (System.Management.ManagementObject mo in moCol)
				{
					if (mo["Label"] != null && mo["Name"] != null)
					{
						string sName = mo["Name"].ToString();
						// The first matching volume wins. The label stays empty if none matches or
						// the query fails.
						if (sName == sLetter)
						{
							sLabel = mo["Label"].ToString();
							break;
						}
					}
				}
			}
			catch(Exception e)
			{
				HKLogger.GetInstance().WriteLog("[SUtil.GetVolumeLabel] " + e.ToString());
			}
			return sLabel;
		}

		/// <summary>
		/// Walks all volumes until it reaches the one named "O:\". It returns nothing and keeps no
		/// result.
		/// </summary>
		public void GetVolumes()
		{
			try
			{
				string sLetter = "O:\\";
				string queryStr = "Select * From Win32_Volume ";
				WqlObjectQuery query = new WqlObjectQuery(queryStr);
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
				using (ManagementObjectCollection moCol = searcher.Get())
				foreach (System.Management.ManagementObject mo in moCol)
				{
					if (mo["Label"] != null && mo["Name"] != null)
					{
						string sName = mo["Name"].ToString();
						if (sName == sLetter)
						{
							break;
						}
					}
				}
			}
			catch(Exception e)
			{
				HKLogger.GetInstance().WriteLog("[SUtil.GetVolumes] " + e.ToString());
			}
		}

		public void SetDpi(int _DPI)
		{
			this.iDPI = _DPI;
			this.dRatio = iDPI / 96.00;
		}

		public int TransDPI(int input)
		{
			if (bDPITransfer == false)
			{
				return input;
			}
			// The result is truncated, not rounded: 10 at a ratio of 1.25 gives 12.5, which
			// becomes 12.
			return (int)(input * dRatio);
		}

		public Size GetDPISize(int x, int y)
		{
			// At exactly 96 DPI the values pass through without any multiplication.
			if (this.iDPI == 96)
			{
				return new Size(x, y);
			}
			return new Size(TransDPI(x), TransDPI(y));
		}

		public Point GetDPIPoint(int x, int y)
		{
			if (this.iDPI == 96)
			{
				return new Point(x, y);
			}
			return new Point(TransDPI(x), TransDPI(y));
		}

		public int GetReverseDPI(int input)
		{
			// Divides by dRatio whatever bDPITransfer is. Truncation can lose a pixel on a round
			// trip: 12 at 1.25 gives 9.6, which becomes 9.
			return (int)(input / dRatio);
		}

		public Size GetReversedSize(int x, int y)
		{
			if (this.iDPI == 96)
			{
				return new Size(x, y);
			}
			return new Size(GetReverseDPI(x), GetReverseDPI(y));
		}

		public Point GetReversedPoint(int x, int y)
		{
			if (this.iDPI == 96)
			{
				return new Point(x, y);
			}
			return new Point(GetReverseDPI(x), GetReverseDPI(y));
		}

		public string BecomeShorter(String sPrevious)
		{
			return BecomeShorter(sPrevious, 40);
		}

		public String GetShortByRatio(double dRatio, String sOriginal)
		{
			int iLength = sOriginal.Length;
			// The dRatio parameter hides the field. With 50 characters and a ratio of 0.5, 25
			// minus 4 leaves 21 characters, plus "...", for 24 in all.
			int real_len = (int)(iLength * dRatio);
			real_len = real_len - 3 - 1;
			String sResult = sOriginal.Substring(0, real_len);
			sResult = sResult + "...";
			return sResult;
		}

		public string BecomeShorter(String sPrevious, int iBounds)
		{
			try
			{
				String src = sPrevious;
				if (src.Length > iBounds)
				{
					// With a bound of 40, a 45-character string keeps 37 characters plus "...",
					// exactly 40. On any exception, such as a null input, the input is returned as
					// it is.
					src = src.Substring(0, iBounds - 3);
					src += "...";
				}
				return src;
			}
			catch
			{
			}
			return sPrevious;
		}

		public String BecomeMoreShorter(String sPrevious)
		{
			try
			{
				String src = sPrevious;
				// Strings longer than 20 characters keep 17 characters plus "...", for a total of
				// 20.
				if (src.Length > 20)
				{
					src = src.Substring(0, 17);
					src += "...";
				}
				return src;
			}
			catch
			{
			}
			return sPrevious;
		}

		public bool DPIAwareChecking(int iScreenX, int iScreenY)
		{
			// The minimum layout size at 96 DPI. If the scaled width or height exceeds the screen,
			// scaling is turned off. At a ratio of 1.5 this needs 762 by about 605, so a 1366x768
			// screen keeps scaling.
			int needminWidth = 508;
			int needminHeight = 403;

			if (dRatio * needminWidth > iScreenX)
			{
				bDPITransfer = false;
			}
			else
			{
				bDPITransfer = true;
			}
			if (bDPITransfer)
			{
				if (dRatio * needminHeight > iScreenY)
				{
					bDPITransfer = false;
				}
			}
			return bDPITransfer;
		}

		public void ScaleControl(System.Windows.Forms.Control control)
		{
			// Scales this control and, recursively, every descendant. Calling it twice scales
			// twice, and ReverseControl undoes it.
			control.Size = GetDPISize(control.Size.Width, control.Size.Height);
			control.Location = GetDPIPoint(control.Location.X, control.Location.Y);
			foreach (Control subControl in control.Controls)
			{
				ScaleControl(subControl);
			}
		}

		public void ScaleControlFont(System.Windows.Forms.Control control)
		{
			// Every descendant gets a 12-pixel font scaled by the ratio, for example 15 pixels at
			// 1.25, keeping its font family and style.
			control.Font = new System.Drawing.Font(control.Font.FontFamily, TransDPI(12), control.Font.Style, GraphicsUnit.Pixel, 0);
			foreach (Control subControl in control.Controls)
			{
				ScaleControlFont(subControl);
			}
		}

		public void ReverseControl(System.Windows.Forms.Control control)
		{
			// Divides sizes and locations by the ratio down the whole tree, undoing ScaleControl
			// apart from truncation loss.
			control.Size = GetReversedSize(control.Size.Width, control.Size.Height);
			control.Location = GetReversedPoint(control.Location.X, control.Location.Y);
			foreach (Control subControl in control.Controls)
			{
				ReverseControl(subControl);
			}
		}
	}
}
