/*
 * Writes an XML add-in manifest from one command-line argument whose '*'-separated fields give the
 * library path prefix, name, class name, client id, full class name and release, with built-in
 * defaults for any missing trailing field. The release picks the target folder, which is created
 * before the manifest is written into it.
 */
using System.IO;

namespace InstallAddin
{
  class Program
  {
    static void Main(string[] args)
    {
      int argc = args.Length;
      // Zero or several arguments do nothing; all fields must be packed into a single argument.
      if (argc == 1)
      {
        string arg = args[0];

        string ArchLibrary;
        string Name;
        string ClassName;
        string ClientId;
        string FullClassName;
        string addinrev;

        // one string separated with '*'
        string[] argtokens = arg.Split('*');
        // argc is reused as the field count; Split yields at least one element, so argtokens[0]
        // exists even for an empty argument.
        argc = argtokens.Length;
        ArchLibrary = argtokens[0];
        if (argc > 1) Name = argtokens[1]; else Name = "ReviToDWG";
        if (argc > 2) ClassName = argtokens[2]; else ClassName = "ArchReviToDWG_2018";
        if (argc > 3) ClientId = argtokens[3]; else ClientId = "FC234543-4AA8-4E9A-926D-884A0985BE79";
        if (argc > 4) FullClassName = argtokens[4]; else FullClassName = "RevitToDWG.ReviToDWG_App";
        if (argc > 5) addinrev = argtokens[5]; else addinrev = "2018";

        string addinpath;
        int revint;
        // A release parsing as 2027 or later goes under the 64-bit program files folder; anything
        // else, including a non-numeric release such as "abc", goes under common application data.
        if (int.TryParse(addinrev, out revint) && revint >= 2027)
        {
          string programfile = System.Environment.GetEnvironmentVariable("ProgramW6432");
          addinpath = programfile + "\\Autodesk\\Revit\\Addins\\" + addinrev;
        }
        else
        {
          string programdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
          addinpath = programdata + "\\Autodesk\\Revit\\Addins\\" + addinrev;
        }

        try
        {
          // Errors are swallowed here; if the folder is still missing, the StreamWriter below
          // throws.
          System.IO.Directory.CreateDirectory(addinpath);
        }
        catch (System.Exception)
        {
        }

        string addinfilename = addinpath + "\\Arch" + Name + ".addin";
        StreamWriter addinstream = new StreamWriter(addinfilename);
        addinstream.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
        addinstream.WriteLine("<RevitAddIns>");
        addinstream.WriteLine("  <AddIn Type=\"Application\">");
        addinstream.WriteLine("    <Name>" + Name + "</Name>");
        // ArchLibrary and ClassName are joined directly, so ArchLibrary must end with its own path
        // separator.
        addinstream.WriteLine("    <Assembly>" + ArchLibrary + ClassName + ".dll</Assembly>");
        addinstream.WriteLine("    <ClientId>" + ClientId + "</ClientId>");
        addinstream.WriteLine("    <FullClassName>" + FullClassName + "</FullClassName>");
        addinstream.WriteLine("    <VendorId>ARCH</VendorId>");
        addinstream.WriteLine("    <VendorDescription>CAD Anwendungen Beispiel, www.cad-vendor.example</VendorDescription>");
        addinstream.WriteLine("  </AddIn>");
        addinstream.WriteLine("</RevitAddIns>");
        addinstream.Close();
      }
    }
  }
}
