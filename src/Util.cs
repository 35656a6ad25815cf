/*
 * A static helper class for small conversions, text slicing, XML lookups, app settings, launching
 * processes, TCP connects, hashing and hex. Most helpers catch their own exceptions and return a
 * fallback such as "", 0, -1, null or a one-element array, so callers see no error and must check
 * for these values. The methods share no state. GetAppSetting and SetAppSetting work on the same
 * configuration file, and BytesToHex and HexToBytes undo each other. Methods that loop or wait
 * call Application.DoEvents, so a Windows Forms caller's window keeps handling messages meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

public class Utils
{
    /// <summary>
    /// Same as the two-argument overload with empty entries removed.
    /// </summary>
    public static string RemoveDuplicateWords(string inputValue)
    {
        return RemoveDuplicateWords(inputValue, true);
    }

    /// <summary>
    /// Keeps the first occurrence of each comma-separated word, compared without case, in its
    /// original casing and order. Words are not trimmed, so "a" and " a" count as different. With
    /// bWantEmptyRemoval false, one empty entry is kept, so "a,,b,," gives "a,,b". Null input
    /// throws.
    /// </summary>
    public static string RemoveDuplicateWords(string inputValue, bool bWantEmptyRemoval)
    {
        Dictionary<string, bool> wordDict;
        StringBuilder wordsBuilder;
        wordDict = new Dictionary<string, bool>();
        wordsBuilder = new StringBuilder();

        string[] words;
        if (bWantEmptyRemoval)
        {
            words = inputValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
        else
        {
            words = inputValue.Split(new char[] { ',' }, StringSplitOptions.None);
        }

        foreach (string word in words)
        {
            // The lowercased form is only the lookup key and is never written to the output.
            var wordl = word.ToLower();
            if (!wordDict.ContainsKey(wordl))
            {
                wordsBuilder.Append(word).Append(',');
                wordDict.Add(wordl, true);
            }
        }
        // The comma after the last kept word is dropped, so "a,B,b" gives "a,B".
        return wordsBuilder.ToString(0, Math.Max(0, wordsBuilder.Length - 1)).Trim();
    }

    public static int CInt (object oData)
    {
        int iValue = 0;
        if (oData == null)
            return -1;
        try
        {
            // Int32.Parse accepts only whole-number text in the current culture. "3.5", "abc" or
            // an out-of-range value all end up as 0, while null returns -1, so a caller can tell a
            // missing value from a bad one.
            iValue = Int32.Parse(oData.ToString().Trim()); 
        }
        catch
        {
            iValue = 0;
        }
        return iValue;
    }//cint

    /// <summary>
    /// Same rules as CInt at 64 bits: null gives -1 and unparseable text gives 0.
    /// </summary>
    public static long CLng(object oData)
    {
        long lValue = 0;
        if (oData == null)
            return -1;
        try
        {
            lValue = Int64.Parse(oData.ToString().Trim());
        }
        catch
        {
            lValue = 0;
        }
        return lValue;
    }//clng
    /// <summary>
    /// Same rules again: null gives -1 and text Double.Parse rejects gives 0, parsed with the
    /// current culture's separators.
    /// </summary>
    public static double CDbl(object oData)
    {
        double dValue = 0;
        if (oData == null)
            return -1;
        try
        {
            dValue = Double.Parse(oData.ToString().Trim());
        }
        catch
        {
            dValue = 0;
        }
        return dValue;
    }//cdbl

    /// <summary>
    /// A null array gives an empty string rather than an exception.
    /// </summary>
    public static string CStr(char[] sData)
    {
        try
        {
            return new string(sData);
        }
        catch
        {
            return "";
        }

    }//cstr
    /// <summary>
    /// Decodes the bytes with Windows code page 1251. If the encoding is unavailable or the input
    /// is null, the result is "".
    /// </summary>
    public static string CStr(byte[] bData)
    {
        try
        {
            return Encoding.GetEncoding(1251).GetString(bData);
        }
        catch
        {
            return "";
        }

    }//cstr

    //convert a string to a byte array
    public static byte[] CByte(string sData)
    {
        // Characters outside ASCII are encoded as '?'. A null string makes GetBytes throw, and the
        // caller gets this one-byte zero array instead.
        byte[] bogus = new byte[1];
        try
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetBytes(sData);
        }
        catch
        {
            return bogus;
        }
    }
    /// <summary>
    /// Same fallback as CByte, but every character keeps its full UTF-8 encoding.
    /// </summary>
    public static byte[] CByteUTF8(string sData)
    {
        byte[] bogus = new byte[1];
        try
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(sData);
        }
        catch
        {
            return bogus;
        }
    }//cbyte


    public static char[] CChars(string sData)
    {
        // A null string gives a one-element array holding '\0'.
        char[] bogus = new char[1];
        try
        {
            return sData.ToCharArray();
        }
        catch
        {
            return bogus;
        }
    }//cchars

    /// <summary>
    /// dollar display
    /// </summary>
    public static string FormatDollars(object oData)
    {
        try
        {
            // Format has three sections: positives as $1,234.50, negatives as -$1,234.50, and zero
            // as an empty string. Null input is shown as zero, so a missing amount is empty too.
            return CDbl(oData ?? 0).ToString("$#,##0.00;-$#,##0.00;\"\"");
        }
        catch
        {
            return "";
        }
    }
    /// <summary>
    /// Removes the dollars text
    /// </summary>
    public static decimal UnformatDollars(object oData)
    {
        try
        {
            // Strips "$" and "," and sends the text through CDbl and back to a string, so
            // "$1,234.50" becomes 1234.5. Unparseable text becomes 0 through CDbl. A null oData
            // throws here and the catch returns 0.
            string retval = oData.ToString();
            retval = retval.Replace("$", "");
            retval = retval.Replace(",", "");
            retval = CDbl(retval).ToString();
            return decimal.Parse(retval);
        }
        catch
        {
            return decimal.Parse("0.00");
        }
    }

    public static string GetAppSetting(string sKeyName)
    {
        try
        {
            AppSettingsReader ar = new AppSettingsReader();
            // A key missing from appSettings makes GetValue throw, so it comes back as "".
            return ar.GetValue(sKeyName, typeof(String)).ToString();
        }
        catch
        {
            return "";
        }
    }

    public static void SetAppSetting(string sKeyName, string sValue)
    {
        try
        {
            // Written to the running AppDomain's configuration file, the one AppSettingsReader
            // reads, replacing any value the key had. The refresh makes the next GetAppSetting
            // see it.
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(sKeyName);
            config.AppSettings.Settings.Add(sKeyName, sValue);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
        catch
        {
        }
    }

    /// <summary>
    /// Takes only the first /response element. It returns its first child's value when that child
    /// is named sElementName, and otherwise the value of the following sibling, whatever its name.
    /// Malformed XML throws from LoadXml, and with no /response the result is "".
    /// </summary>
    public static string GetDataFromXML(string sXML, string sElementName)
    {
        XmlDocument respXD = new XmlDocument();
        respXD.LoadXml(sXML);
        XPathNavigator respXN = respXD.CreateNavigator();
        XPathExpression expr;
        expr = respXN.Compile("/response");
        XPathNodeIterator respIterator = respXN.Select(expr);
        while (respIterator.MoveNext())
        {
            XPathNavigator nav2 = respIterator.Current.Clone();
            nav2.MoveToFirstChild();//result
            if (nav2.Name == sElementName)
            {
                return nav2.Value;
            }
            // If the first child has no sibling, MoveToNext fails and the navigator stays put, so
            // the first child's own value is returned.
            nav2.MoveToNext();//numrecords
            return nav2.Value;//count
        }
        return "";
    }

    /// <param name="sXML">The xml text</param>
    /// <param name="sElementName">The element to extract</param>
    /// <param name="sPath">the source path</param>
    public static string GetDataFromXML(string sXML, string sElementName, string sPath)
    {
        // Same lookup as the two-argument overload, but the starting element comes from the XPath
        // in sPath, and only its first match is used.
        XmlDocument respXD = new XmlDocument();
        respXD.LoadXml(sXML);
        XPathNavigator respXN = respXD.CreateNavigator();
        XPathExpression expr;
        expr = respXN.Compile(sPath);
        XPathNodeIterator respIterator = respXN.Select(expr);
        while (respIterator.MoveNext())
        {
            XPathNavigator nav2 = respIterator.Current.Clone();
            nav2.MoveToFirstChild();//result
            if (nav2.Name == sElementName)
            {
                return nav2.Value;
            }
            nav2.MoveToNext();//numrecords
            return nav2.Value;//count
        }
        return "";
    }

    /// <summary>
    /// Appends CRLF and writes UTF-8 bytes, with no byte-order mark, at the stream's current
    /// position. It does not flush.
    /// </summary>
    public static void WriteTextToFile(FileStream hFile, String sText)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        Byte[] bData = encoding.GetBytes(sText + "\r\n");
        hFile.Write(bData, 0, bData.Length);
    }

    public static int RandomNumber()
    {
        // The seed adds the current millisecond to an unseeded Random's first value. The addition
        // can wrap to a negative seed, which Random accepts.
        Random randomClass = new Random();
        int iSeed = System.DateTime.Now.Millisecond;

        Random myRand = new Random(iSeed + randomClass.Next());
        // Next() is non-negative and below Int32.MaxValue, so dividing by 10 gives 0 to 214748364.
        return myRand.Next() / 10;
    }
    public static int RandomNumber(int iSeed)
    {
        Random randomClass = new Random();
        int iSecond = System.DateTime.Now.Millisecond;

        // The caller's iSeed is also added to the seed. The range is the same as the overload
        // without arguments.
        Random myRand = new Random(iSecond + randomClass.Next() + iSeed);
        return myRand.Next() / 10;
    }

    public static byte[] StrToBytes(string s)
    {
        // Encodes with UTF-7 and does no error handling, so null input throws.
        UTF7Encoding encoding = new UTF7Encoding();
        return encoding.GetBytes(s);
    }

    /// <summary>
    /// Attempts to connect to the IP located inside the server parameter
    /// </summary>
    public static System.Net.Sockets.Socket ConnectSocket(string server, int port)
    {
        System.Net.Sockets.Socket s = null;
        IPHostEntry hostEntry = null;
        try
        {
            // A failed DNS lookup is caught at the outer level, and the method returns null. The
            // caller owns the returned connected socket and must close it.
            hostEntry = Dns.GetHostEntry(server);
            // Each resolved address is tried in turn. A refused connection closes that socket and
            // goes on to the next address; when none connects, the method returns null.
            foreach (IPAddress address in hostEntry.AddressList)
            {
                IPEndPoint ipe = new IPEndPoint(address,port);
                Socket tempSocket = new Socket(ipe.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    tempSocket.Connect(ipe);
                }
                catch (SocketException)
                {
                }

                if (tempSocket.Connected) 
                { 
                    s=tempSocket; 
                    break; 
                }
                else 
                {
                    tempSocket.Close();
                    continue;
                }
            }
        }
        catch { }
        
        return s;
    }

    public static void KillProgram(string sProcessName)
    {
        Process myProc = new Process();
        // taskkill /f /im /t force-ends every process with that image name, together with its
        // child processes. The name is joined in without quotes, so a name with spaces splits into
        // separate arguments. The call blocks until taskkill exits.
        ProcessStartInfo prsStart = new ProcessStartInfo("taskkill.exe");
        prsStart.WindowStyle = ProcessWindowStyle.Hidden;
        prsStart.UseShellExecute = true;
        prsStart.Arguments = "/f /im " + sProcessName + " /t";
        myProc.StartInfo = prsStart;
        myProc.Start();
        myProc.WaitForExit();
        myProc.Close();
    }

    public static void StartProgram(string sProcessName, string sArgs)
    {
        Process myProc = new Process();
        // Shell execution lets sProcessName be anything the shell can open. The method returns at
        // once without waiting for the program.
        ProcessStartInfo prsStart = new ProcessStartInfo(sProcessName);
        prsStart.WindowStyle = ProcessWindowStyle.Normal;
        prsStart.UseShellExecute = true;
        if ( sArgs != null )
            prsStart.Arguments =  sArgs;
        myProc.StartInfo = prsStart;
        myProc.Start();
    }

    //Starts a console program, and returns its output
    public static string StartConsoleProgram(string sProcessName, string sArgs)
    {
        string sTemp = "";
        string sText = "";
        Process myProc = new Process();
        ProcessStartInfo prsStart = new ProcessStartInfo("cmd.exe");

        prsStart.UseShellExecute = false;
        prsStart.WindowStyle = ProcessWindowStyle.Minimized;
        // /c makes cmd end once the command finishes, and /d skips cmd's AutoRun commands.
        // sProcessName and sArgs are passed unquoted.
        prsStart.Arguments = "/d /c " + sProcessName;
        if (sArgs != null )
            prsStart.Arguments = prsStart.Arguments + " " + sArgs;

        prsStart.RedirectStandardOutput = true;//these have to be linked at the start
        prsStart.FileName = "cmd.exe";
        prsStart.CreateNoWindow = true;
        
        myProc.StartInfo = prsStart;
        myProc.Start(); 
        
        // Standard output is read to its end before WaitForExit, so a child that fills the pipe
        // cannot block while this method waits. Standard error is not captured. Each line is
        // returned followed by CRLF.
        while (!myProc.StandardOutput.EndOfStream)
        {
            sTemp = myProc.StandardOutput.ReadLine();
            sText = sText + sTemp + "\r\n";
            Application.DoEvents();
        }

        myProc.WaitForExit();
        myProc.Close();
        return sText;
    }//startconsoleprogram


    public static void StartService(string sServiceName)
    {
        Process myProc = new Process();
        ProcessStartInfo prsStart = new ProcessStartInfo("sc.exe");
        prsStart.WindowStyle = ProcessWindowStyle.Hidden;
        prsStart.UseShellExecute = true;
        // Runs "sc start" hidden and waits for sc.exe itself to exit. Its result is not checked.
        prsStart.Arguments = "start " + sServiceName;
        myProc.StartInfo = prsStart;
        myProc.Start();
        myProc.WaitForExit();
        myProc.Close();
    }

    public static void StopService(string sServiceName)
    {
        Process myProc = new Process();
        ProcessStartInfo prsStart = new ProcessStartInfo("sc.exe");
        prsStart.WindowStyle = ProcessWindowStyle.Hidden;
        prsStart.UseShellExecute = true;
        // Same as StartService but with "sc stop".
        prsStart.Arguments = "stop " + sServiceName;
        myProc.StartInfo = prsStart;
        myProc.Start();
        myProc.WaitForExit();
        myProc.Close();
    }

    public static void MySleep(int iDuration)
    {
        // Sleeps in 100 ms steps, iDuration/100 of them, so 1000 gives about 1000 ms and anything
        // under 100 does not sleep.
        for (int i = 0; i < ( iDuration / 100); i++)
        {
            Thread.Sleep(100);
            // Pumps the message queue between steps so a UI thread stays responsive while
            // sleeping.
            Application.DoEvents();
        }
    }//mysleep

    /// <summary>
    /// Returns the text after the first sSearch, shifted by offset and cut before the first sEnd
    /// after that point. Chopper("id=42;x", "id=", ";", 0) gives "42". A missing sSearch returns
    /// "", while a missing or empty sEnd returns everything after the start. An empty sSearch
    /// starts at offset.
    /// </summary>
    public static string Chopper( string sText, string sSearch, string sEnd , int offset )
    {
        String sTemp = "";
        try
        {
            if (sSearch == null || sSearch == String.Empty)
                sTemp = sText.Substring(offset);
            else
            {
                if (!sText.Contains(sSearch))
                    return "";
                sTemp = sText.Substring(sText.IndexOf(sSearch) + sSearch.Length + offset);
            }
            if (sEnd == null || sEnd == String.Empty)
                return sTemp;
            if (!sTemp.Contains(sEnd))
                return sTemp;
            return sTemp.Substring(0,sTemp.IndexOf(sEnd));
        }
        catch
        {
            // An offset past the end of the text throws before sTemp is set, so the whole sText is
            // returned. A failure after sTemp is set returns sTemp.
            if (sTemp == "")
                return sText;
            return sTemp;
        }
    }

    /// <summary>
    /// Snaps test_number to whichever of a and b is nearer. The bounds can be given in either
    /// order, and equal bounds return a.
    /// </summary>
    public static int closer_to(int test_number, int a, int b)
    {
        int lesser, greater;

        //determine lesser and greater of a and b
        if (b > a)
        {
            lesser = a;
            greater = b;
        }
        else if (a > b)
        {
            lesser = b;
            greater = a;
        }
        else
        {
            //the two bounds are equal so we just return a
            return a;
        }

        //if test_number is greater than lesser + 0.5(greater - lesser)
        if (test_number >= (greater - lesser) / 2 + lesser)
        {
            // The midpoint uses integer division and ties go to the greater bound. For
            // closer_to(5, 4, 7), (7-4)/2+4 = 5 and 5 >= 5, so it returns 7.
            return greater;
        }
        else
        {
            return lesser;
        }
    }//closer_to


    #region controls
    //helper function
    public static string GetValueFromCombo(ref ComboBox cmbBox)
    {
        string sValue = "";
        try
        {
            // With nothing selected, SelectedItem is null and ToString throws, so the method falls
            // back to the typed Text.
            sValue = cmbBox.SelectedItem.ToString();
            return sValue;
        }
        catch
        {

        }
        try
        {
            sValue = cmbBox.Text;
            return sValue;
        }
        catch
        {

        }
        return sValue;
    }
    #endregion

    public static string[] SubStrings(string sText, string sSplitter)
    {
        // Splits on the whole sSplitter string and keeps empty entries, so "a||b" split on "|"
        // gives "a", "", "b".
        string[] strings = sText.Split(new string[] { sSplitter }, StringSplitOptions.None);
        return strings;
    }//substring

    public static string MD5(string input)
    {
        // Hashes the UTF-8 bytes of the input. The result is 32 uppercase hex characters.
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(input);
        bytes = md5.ComputeHash(bytes);
        StringBuilder builder = new StringBuilder();
        foreach (byte b in bytes)
            builder.Append(b.ToString("x2"));

        return builder.ToString().ToUpper();

    }//md5

    /// <summary>
    /// Loads a picture, returns null if it can't be found
    /// </summary>
    public static Bitmap LoadPictureFromResource(String sResource)
    {
        Bitmap theBitMap = null;
        try
        {
            String strName = Assembly.GetExecutingAssembly().GetName().Name;
            // Resources are looked up as "<assembly name>.<sResource>". A missing resource gives a
            // null stream, the Bitmap constructor then throws, and the catch leaves null.
            Stream tmpStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strName + "." + sResource);
            theBitMap = new Bitmap(tmpStream);
        }
        catch { }
        return theBitMap;
    }//LoadPictureFromResource


    #region TFA
    #region basic utilities
    /// <summary>
    /// Two uppercase hex digits per byte, so {0x0A, 0xFF} gives "0AFF".
    /// </summary>
    public static string BytesToHex(byte[] input)
    {
        string temp = "";
        string final = "";
        for (int i = 0; i < input.Length; i++)
        {
            temp = input[i].ToString("X");
            if (temp.Length == 1) temp = "0" + temp;
            final = final + temp;
        }
        return final;
    }//BytesToHex

    /// <summary>
    /// Reads two characters per byte. An odd final character is ignored, and non-hex text throws
    /// FormatException to the caller.
    /// </summary>
    public static byte[] HexToBytes(string input)
    {
        string temp = "";
        byte[] return_array = new byte[input.Length / 2];
        for (int i = 0; i < input.Length / 2; i++)
        {
            temp = input[i * 2].ToString() + input[i * 2 + 1].ToString();
            return_array[i] = byte.Parse(temp, System.Globalization.NumberStyles.HexNumber);
        }
        return return_array;
    }//HexToBytes

    #endregion
    /// <summary>
    /// Unlike Chopper, a missing sStart returns the whole text. TextChop("&lt;a&gt;x&lt;/a&gt;",
    /// "&lt;a&gt;", "&lt;/a&gt;") gives "x", and a missing sEnd keeps the rest. A null sEnd throws
    /// inside the try and returns sText.
    /// </summary>
    public static string TextChop(string sText, string sStart, string sEnd)
    {
        if (!sText.Contains(sStart))
        {
            return sText;
        }
        try
        {
            string sTemp = sText;
            sTemp = sTemp.Substring(sTemp.IndexOf(sStart) + sStart.Length);
            if (sTemp.Contains(sEnd))
            {
                sTemp = sTemp.Substring(0, sTemp.IndexOf(sEnd));
            }
            return sTemp;
        }
        catch
        {
            return sText;
        }
    }
    #endregion
}
