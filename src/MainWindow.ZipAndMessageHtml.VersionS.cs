/*
 * Packs a folder tree into a ZIP archive written byte by byte with ZIP64 size and offset fields,
 * and fills an HTML template with one mail message's headers, body and attachment list.
 * CreateZipArchive first renames entries whose path segments contain characters above code 128. It
 * then walks one entry list twice: the first pass writes each local header and the file's bytes
 * and records where the header starts, and the second pass writes central directory records from
 * those offsets. The end records follow. WriteMessageHtml copies a template to the output path,
 * edits it in memory by finding marker pairs and replacing the text between them, and writes the
 * result back once at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using App.Strings;


namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        bool CreateZipArchive(string folderName, string zipFileName)
        {
            // The offset list declared below holds the stream position of each local header that
            // was written in full, in write order. The central pass reads it with a counter that
            // advances only for entries that were not skipped, so index n pairs with the nth
            // written entry. Its Count is also the entry total in the end records. The method
            // returns true once the archive is closed, and false if an exception escapes, for
            // example when File.Create fails. A single entry that fails is dropped, and the
            // archive is still written.
            try
            {
                //zipFileName specify full path to zip file
                //folderName specify full path to source folder

                List<long> offset = new List<long>();
                string CDP = string.Empty;

                //Rename entries whose names hold non-ASCII characters, repeat until nothing changes
                bool renamed = true;
                // The entry list is taken before any rename, so renaming a directory leaves the
                // stale paths of its children in the current snapshot. Their moves then throw and
                // are swallowed. Setting renamed forces a fresh listing with the new paths, and
                // the loop ends only after a full pass renames nothing.
                while (renamed)
                {
                    renamed = false;
                    // With AllDirectories this returns full paths of both files and directories at
                    // every depth. The search pattern comes from GetString674.
                    string[] current = Directory.GetFileSystemEntries(folderName, StringTable.GetString674(), SearchOption.AllDirectories);
                    for (int i = 0; i < current.Length; i++)
                    {
                        try
                        {
                            // remaining is consumed one backslash-separated segment at a time,
                            // while newPath collects the edits to the whole path. Every segment is
                            // checked, including the segments of folderName itself.
                            string remaining = current[i];
                            string newPath = current[i];
                            bool changed = false;
                            int separator = 0;
                            try
                            {
                                while (separator != -1)
                                {
                                    // A segment is the text before the next backslash. When no
                                    // backslash is left, the else branch handles the final segment
                                    // and leaves the loop.
                                    separator = remaining.IndexOf('\\');
                                    if (separator != -1)
                                    {
                                        string part = remaining.Substring(0, separator);
                                        if (ContainsUnicodeCharacter(part))
                                        {
                                            string original = part;
                                            for (int j = 0; j < part.Length; j++)
                                            {
                                                try
                                                {
                                                    // Only characters with a code above 128 are
                                                    // replaced, so code 128 itself is kept. Replace
                                                    // swaps every copy of that character in the segment
                                                    // at once; for example, both é characters in "éé"
                                                    // are replaced by CachedString92 on the first hit.
                                                    if (Convert.ToInt32(part[j]) > 128)
                                                    {
                                                        string character = part.Substring(j, 1);
                                                        part = part.Replace(character, StringTable.CachedString92());
                                                    }
                                                }
                                                catch { }
                                            }
                                            // This replaces every occurrence of the original
                                            // segment text anywhere in newPath, not only at this
                                            // segment's position. A parent segment with the same
                                            // text is therefore rewritten too.
                                            newPath = newPath.Replace(original, part);
                                            changed = true;
                                        }
                                        // This drops the segment and its backslash, so the next
                                        // IndexOf finds the following separator.
                                        remaining = remaining.Remove(0, separator + 1);
                                    }
                                    else
                                    {
                                        // This is the last segment, the entry's own name, which
                                        // has no trailing backslash.
                                        if (ContainsUnicodeCharacter(remaining))
                                        {
                                            string original = remaining;
                                            for (int j = 0; j < remaining.Length; j++)
                                            {
                                                try
                                                {
                                                    if (Convert.ToInt32(remaining[j]) > 128)
                                                    {
                                                        string character = remaining.Substring(j, 1);
                                                        remaining = remaining.Replace(character, StringTable.CachedString92());
                                                    }
                                                }
                                                catch { }
                                            }
                                            newPath = newPath.Replace(original, remaining);
                                            changed = true;
                                        }
                                        break;
                                    }
                                }
                            }
                            catch { }

                            if (changed)
                            {
                                // Directory.Move renames the entry to newPath. If it throws, for
                                // example because a parent was already moved earlier in this pass,
                                // the catch skips it, and the entry is seen again with its new
                                // parent path on the next pass.
                                Directory.Move(current[i], newPath);
                                renamed = true;
                            }
                        }
                        catch { }
                    }
                }

                // The folder is listed again after the renames so that archive names use the new
                // names. Both the data pass and the central pass walk this same array in the same
                // order.
                string[] entries = Directory.GetFileSystemEntries(folderName, StringTable.GetString674(), SearchOption.AllDirectories);
                FileStream zip = File.Create(zipFileName);
                // These are the first ten header bytes that the comment names as the signature.
                // They are identical for every entry.
                byte[] EOL = { 0x50, 0x4B, 0x3, 0x4, 0x2D, 0x00, 0x00, 0x08, 0x00, 0x00 };//local file header signature
                int count = 0;
                List<string> skipped = new List<string>();
                foreach (string file in entries)
                {
                    // The stream position and the offset count are remembered before writing, so a
                    // failed entry can be cut back out exactly.
                    long entryStart = zip.Position;
                    int entryCount = offset.Count;
                    try
                    {
                        FileInfo fi = new FileInfo(file);
                        string fileName = string.Empty;

                        // The relative name comes from stripping folderName and one separator
                        // character. For example, folderName "C:\src" and file "C:\src\a\b.txt"
                        // give "a\b.txt", and then CachedString15 is replaced by GetString495.
                        // This assumes folderName has no trailing separator; otherwise the first
                        // character of the name is cut.
                        fileName = file.Remove(0, folderName.Length + 1);
                        fileName = fileName.Replace(StringTable.CachedString15(), StringTable.GetString495());
                        // Directory entries get GetString495 appended to their name and carry no
                        // data bytes.
                        if ((fi.Attributes & FileAttributes.Directory) != 0) fileName = fileName + StringTable.GetString495();

                        count = count + 1;

                        long currentPosition = zip.Position;
                        // This is the header start recorded for the central record's offset field.
                        offset.Add(currentPosition);

                        zip.Write(EOL, 0, 10);//write the local file header

                        //Write the last modified time & date
                        try
                        {
                            // The same four time and date bytes are written for every entry; they
                            // are not read from fi.
                            byte[] DATETIME = { 0x23, 0x3e, 0xa7, 0x4C };
                            zip.Write(DATETIME, 0, 4);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }

                        //Write CRC-32
                        string content = string.Empty;
                        int size = 0;
                        try
                        {
                            if ((fi.Attributes & FileAttributes.Directory) == 0)
                            {
                                string path = file;
                                // The whole file is read into memory. The CRC is stored low byte
                                // first; for example, a checksum of 0x1A2B3C4D is written as 4D 3C
                                // 2B 1A.
                                byte[] Buff = File.ReadAllBytes(path);
                                uint checksum = global::A.Crc32Calculator.Compute(Buff);
                                byte[] checksumData = new byte[4];
                                checksumData[3] = (byte)((checksum >> 24) & 0xFF);
                                checksumData[2] = (byte)((checksum >> 16) & 0xFF);
                                checksumData[1] = (byte)((checksum >> 8) & 0xFF);
                                checksumData[0] = (byte)((checksum >> 0) & 0xFF);
                                zip.Write(checksumData, 0, 4);

                                // The byte count is kept as an int and is later written into the
                                // ZIP64 size fields.
                                size = Buff.Length;
                                content = System.Text.Encoding.UTF8.GetString(Buff);

                            }
                            else
                            {
                                // Directories get four zero bytes as their CRC, and size stays 0.
                                byte[] checksumData = new byte[4];
                                zip.Write(checksumData, 0, 4);
                            }
                        }
                        catch { }

                        //Write current file size
                        byte[] CURDATA = { 0xff, 0xff, 255, 255, 255, 255, 255, 255 };
                        // Eight 0xFF bytes fill both 32-bit size fields, so readers take the real
                        // sizes from the ZIP64 extra field written after the name.
                        zip.Write(CURDATA, 0, 8);

                        //Write file name length
                        string fileNAME = fileName;
                        // The name length counts UTF-8 bytes, not characters, and is written low
                        // byte first. For example, "a/b.txt" is 7 bytes and is written as 07 00,
                        // while a two-byte UTF-8 character adds 2.
                        short fileNameLength = (short)System.Text.Encoding.UTF8.GetByteCount(fileNAME);
                        byte first = (byte)((fileNameLength));
                        zip.WriteByte(first);
                        byte second = (byte)((fileNameLength >> 8));
                        zip.WriteByte(second);

                        //Write extra field length
                        byte[] Extradata = { 0x14, 0x00 };
                        // The extra field length of 0x14 = 20 matches what follows the name: a
                        // 4-byte field header plus two 8-byte sizes.
                        zip.Write(Extradata, 0, 2);

                        //Write file name
                        byte[] databyte = System.Text.Encoding.UTF8.GetBytes(fileNAME);
                        // The name bytes written here are the same UTF-8 encoding that was counted
                        // above, so the stored length matches them.
                        zip.Write(databyte, 0, databyte.Length);

                        //Write ZIP64 Extended Information Extra Field
                        byte[] ZIP64DataBlock = { 0x01, 0x00, 16, 0 };
                        // This is the extra field's header: a 2-byte id followed by a data length
                        // of 16, covering the two 8-byte sizes.
                        zip.Write(ZIP64DataBlock, 0, 4);

                        //Write lengths for ZIP64
                        byte[] Length = new byte[4];
                        // The size is split low byte first, and the four zero bytes written next
                        // supply the high half, giving an 8-byte little-endian value. For example,
                        // 70000 = 0x11170 becomes 70 11 01 00 00 00 00 00.
                        Length[3] = (byte)((size >> 24) & 0xFF);
                        Length[2] = (byte)((size >> 16) & 0xFF);
                        Length[1] = (byte)((size >> 8) & 0xFF);
                        Length[0] = (byte)((size >> 0) & 0xFF);
                        zip.Write(Length, 0, 4);

                        // Only the low four bytes ever carry the size, because size is an int. The
                        // high half is always zero.
                        byte[] ZIP64_NULL = new byte[4];
                        zip.Write(ZIP64_NULL, 0, 4);

                        // The same value is written a second time, because the data below is
                        // stored as is, so both recorded sizes are equal.
                        zip.Write(Length, 0, 4);
                        zip.Write(ZIP64_NULL, 0, 4);

                        //Write file
                        if ((fi.Attributes & FileAttributes.Directory) == 0)
                        {
                            string path = file;
                            // The file is read again and written uncompressed directly after its
                            // header.
                            byte[] Addfile = File.ReadAllBytes(path);
                            zip.Write(Addfile, 0, Addfile.Length);
                        }
                    }
                    catch
                    {
                        // Rollback: the stream is truncated to where this entry began and rewound,
                        // the offset is removed if it was added, and the path is remembered so the
                        // central pass leaves it out. This keeps offset and the central records in
                        // step.
                        zip.SetLength(entryStart);
                        zip.Position = entryStart;
                        if (offset.Count > entryCount) offset.RemoveAt(entryCount);
                        skipped.Add(file);
                    }
                }
                // This is where the central directory begins. The ZIP64 end record and the final
                // record both refer to it.
                long centralSAP = zip.Position;
                // These 12 fixed bytes open every central record.
                byte[] CENTRALHEAD = { 0x50, 0x4B, 0x01, 0x02, 0x2D, 0x00, 10, 0, 0, 0x08, 0x00, 0x00 };
                int Channel = 0;
                count = 0;
                foreach (string file in entries)
                {
                    try
                    {
                        FileInfo fi = new FileInfo(file);
                        string fileName = string.Empty;

                        fileName = file.Remove(0, folderName.Length + 1);
                        fileName = fileName.Replace(StringTable.CachedString15(), StringTable.GetString495());
                        if ((fi.Attributes & FileAttributes.Directory) != 0) fileName = fileName + StringTable.GetString495();

                        // The skip check comes after the name is computed, so skipped entries get
                        // no central record and the record count matches offset.Count.
                        if (skipped.Contains(file)) continue;

                        count = count + 1;

                        // The fields from here on follow the same order as the local header, plus
                        // the central-only fields, and the CRC is computed again from a fresh read
                        // of the file.
                        zip.Write(CENTRALHEAD, 0, 12);

                        //Write the last modified time & date
                        try
                        {
                            byte[] TIMEDATE = { 0x23, 0x3e, 0xa7, 0x4C };
                            zip.Write(TIMEDATE, 0, 4);

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }

                        //Write CRC-32
                        string content = string.Empty;
                        int size = 0;
                        try
                        {
                            if ((fi.Attributes & FileAttributes.Directory) == 0)
                            {
                                string path = file;
                                byte[] Buff = File.ReadAllBytes(path);
                                uint checksum = global::A.Crc32Calculator.Compute(Buff);
                                byte[] checksumData = new byte[4];
                                checksumData[3] = (byte)((checksum >> 24) & 0xFF);
                                checksumData[2] = (byte)((checksum >> 16) & 0xFF);
                                checksumData[1] = (byte)((checksum >> 8) & 0xFF);
                                checksumData[0] = (byte)((checksum >> 0) & 0xFF);
                                zip.Write(checksumData, 0, 4);

                                size = Buff.Length;
                                content = System.Text.Encoding.UTF8.GetString(Buff);

                            }
                            else
                            {
                                byte[] checksumData = new byte[4];
                                zip.Write(checksumData, 0, 4);
                            }
                        }
                        catch { }

                        //write maximum possible size
                        byte[] CURDATA = { 0xff, 0xff, 255, 255, 255, 255, 255, 255 };
                        zip.Write(CURDATA, 0, 8);

                        //Write file name length
                        string fileNAME = fileName;
                        short fileNameLength = (short)System.Text.Encoding.UTF8.GetByteCount(fileNAME);
                        byte first = (byte)((fileNameLength));
                        zip.WriteByte(first);
                        byte second = (byte)((fileNameLength >> 8));
                        zip.WriteByte(second);


                        //Write extra field length
                        byte[] Extradata = { 28, 0 };
                        // The extra length of 28 is a 4-byte field header plus 24 data bytes: two
                        // 8-byte sizes and the 8-byte local header offset.
                        zip.Write(Extradata, 0, 2);


                        //write comment length(not yet used)
                        byte[] Comment = { 0X00, 0X00 };
                        zip.Write(Comment, 0, 2);

                        //write start disk number(not yet used)
                        byte[] StartDisk = { 0X00, 0X00 };
                        zip.Write(StartDisk, 0, 2);

                        //write internal file attributes
                        byte[] InternalAttribute = { 0x00, 0X00 };
                        zip.Write(InternalAttribute, 0, 2);

                        //write external attributes
                        byte[] externalAttributes = { 0X00, 0X00, 0XED, 0X41 };
                        // The same external attribute bytes are written for files and directories
                        // alike.
                        zip.Write(externalAttributes, 0, 4);

                        //write local header offset (stored in the ZIP64 field)
                        byte[] LocalOffset = { 0XFF, 0XFF, 0XFF, 0XFF };
                        // The four 0xFF bytes send readers to the 8-byte offset in the ZIP64 field
                        // below.
                        zip.Write(LocalOffset, 0, 4);

                        //write file name
                        byte[] databyte = System.Text.Encoding.UTF8.GetBytes(fileNAME);
                        zip.Write(databyte, 0, databyte.Length);

                        //ZIP64 Extended Information Extra Field
                        byte[] ZIP64DataBlock = { 0X01, 0X00, 24, 0X00 };
                        // The data length of 24 covers the two sizes and the offset written after
                        // them.
                        zip.Write(ZIP64DataBlock, 0, 4);

                        //Write lengths for ZIP64
                        byte[] Length = new byte[4];
                        Length[3] = (byte)((size >> 24) & 0xFF);
                        Length[2] = (byte)((size >> 16) & 0xFF);
                        Length[1] = (byte)((size >> 8) & 0xFF);
                        Length[0] = (byte)((size >> 0) & 0xFF);
                        zip.Write(Length, 0, 4);

                        byte[] ZIP64_NULL = new byte[4];
                        zip.Write(ZIP64_NULL, 0, 4);

                        zip.Write(Length, 0, 4);
                        zip.Write(ZIP64_NULL, 0, 4);

                        byte[] CENTRALPOS = new byte[8];

                        // The recorded header position is written as eight bytes, low first. For
                        // example, offset 300 = 0x12C is written as 2C 01 00 00 00 00 00 00.
                        CENTRALPOS[7] = (byte)((offset[Channel] >> 56) & 0xFF);
                        CENTRALPOS[6] = (byte)((offset[Channel] >> 48) & 0xFF);
                        CENTRALPOS[5] = (byte)((offset[Channel] >> 40) & 0xFF);
                        CENTRALPOS[4] = (byte)((offset[Channel] >> 32) & 0xFF);
                        CENTRALPOS[3] = (byte)((offset[Channel] >> 24) & 0xFF);
                        CENTRALPOS[2] = (byte)((offset[Channel] >> 16) & 0xFF);
                        CENTRALPOS[1] = (byte)((offset[Channel] >> 8) & 0xFF);
                        CENTRALPOS[0] = (byte)((offset[Channel] >> 0) & 0xFF);
                        zip.Write(CENTRALPOS, 0, 8);

                        // Channel advances only after a full record, so the next written entry
                        // reads the next recorded offset.
                        Channel++;

                    }
                    catch { }
                }
                // This is the end of the central directory and also the start of the ZIP64 end
                // record written next. The locator below points back to this position.
                long centralEND = zip.Position;

                // These are the fixed leading bytes of the ZIP64 end record.
                byte[] ENDREC1 = { 0x50, 0x4B, 0x06, 0x06, 0x2C, 00, 00, 00, 00, 00, 00, 00, 0x2D, 00, 0x0A, 00 };
                try
                {
                    zip.Write(ENDREC1, 0, ENDREC1.Length);
                }
                catch { }

                // This zero buffer is reused for zero-valued fields of 8, 4 and 3 bytes below.
                byte[] ENDREC2 = new byte[8];
                zip.Write(ENDREC2, 0, 8);

                //no. of entries on the zip(File and Directories)
                byte[] entry = new byte[4];
                // The entry total is offset.Count, the number of entries written in full, stored
                // as four bytes low first. It is written twice, and each copy is padded to eight
                // bytes by four zero bytes.
                entry[3] = (byte)(((long)offset.Count >> 24) & 0xFF);
                entry[2] = (byte)(((long)offset.Count >> 16) & 0xFF);
                entry[1] = (byte)(((long)offset.Count >> 8) & 0xFF);
                entry[0] = (byte)(((long)offset.Count >> 0) & 0xFF);
                zip.Write(entry, 0, 4);

                zip.Write(ENDREC2, 0, 4);
                zip.Write(entry, 0, 4);
                zip.Write(ENDREC2, 0, 4);

                byte[] ENDREC3 = new byte[8];
                // The directory size is centralEND minus centralSAP. For example, a directory from
                // 5000 to 5230 gives 230, written as E6 00 00 00 00 00 00 00.
                ENDREC3[7] = (byte)(((long)(centralEND - centralSAP) >> 56) & 0xFF);
                ENDREC3[6] = (byte)(((long)(centralEND - centralSAP) >> 48) & 0xFF);
                ENDREC3[5] = (byte)(((long)(centralEND - centralSAP) >> 40) & 0xFF);
                ENDREC3[4] = (byte)(((long)(centralEND - centralSAP) >> 32) & 0xFF);
                ENDREC3[3] = (byte)(((long)(centralEND - centralSAP) >> 24) & 0xFF);
                ENDREC3[2] = (byte)(((long)(centralEND - centralSAP) >> 16) & 0xFF);
                ENDREC3[1] = (byte)(((long)(centralEND - centralSAP) >> 8) & 0xFF);
                ENDREC3[0] = (byte)(((long)(centralEND - centralSAP) >> 0) & 0xFF);
                zip.Write(ENDREC3, 0, 8);

                byte[] ENDREC4 = new byte[8];
                // The central directory's start offset is written as eight bytes, low first.
                ENDREC4[7] = (byte)(((long)centralSAP >> 56) & 0xFF);
                ENDREC4[6] = (byte)(((long)centralSAP >> 48) & 0xFF);
                ENDREC4[5] = (byte)(((long)centralSAP >> 40) & 0xFF);
                ENDREC4[4] = (byte)(((long)centralSAP >> 32) & 0xFF);
                ENDREC4[3] = (byte)(((long)centralSAP >> 24) & 0xFF);
                ENDREC4[2] = (byte)(((long)centralSAP >> 16) & 0xFF);
                ENDREC4[1] = (byte)(((long)centralSAP >> 8) & 0xFF);
                ENDREC4[0] = (byte)(((long)centralSAP >> 0) & 0xFF);
                zip.Write(ENDREC4, 0, 8);

                // The locator follows: its leading bytes, four zero bytes, and then the position
                // of the ZIP64 end record.
                byte[] ENDREC5 = { 0x50, 0x4B, 0x06, 0x07 };
                try
                {
                    zip.Write(ENDREC5, 0, ENDREC5.Length);
                }
                catch { }
                zip.Write(ENDREC2, 0, 4);
                // The ENDREC4 buffer is reused, and all eight bytes are overwritten with
                // centralEND, so no part of the earlier offset is left in it.
                ENDREC4[7] = (byte)((centralEND >> 56) & 0xFF);
                ENDREC4[6] = (byte)((centralEND >> 48) & 0xFF);
                ENDREC4[5] = (byte)((centralEND >> 40) & 0xFF);
                ENDREC4[4] = (byte)((centralEND >> 32) & 0xFF);
                ENDREC4[3] = (byte)((centralEND >> 24) & 0xFF);
                ENDREC4[2] = (byte)((centralEND >> 16) & 0xFF);
                ENDREC4[1] = (byte)((centralEND >> 8) & 0xFF);
                ENDREC4[0] = (byte)((centralEND >> 0) & 0xFF);
                zip.Write(ENDREC4, 0, 8);
                // The single byte 1 and the three zero bytes after it form the 32-bit value 1, low
                // first.
                byte tmp = new byte();
                tmp = 1;
                zip.WriteByte(tmp);
                zip.Write(ENDREC2, 0, 3);

                // This opens the final classic end record.
                byte[] ENDREC6 = { 0x50, 0x4B, 0x05, 0x06 };
                try
                {
                    zip.Write(ENDREC6, 0, ENDREC6.Length);
                }
                catch { }

                // All count, size and offset fields are 0xFF, so readers take the ZIP64 values.
                // The last two zero bytes give an empty archive comment.
                byte[] ENDREC7 = { 0xff, 0xff, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 0X00, 0X00 };
                try
                {
                    zip.Write(ENDREC7, 0, ENDREC7.Length);
                }
                catch { }
                // Close flushes the stream and is reached only on this success path.
                zip.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds one message's HTML page at PDFFIle from the template. msg supplies the
        /// attachments and the From, To and CC lists. item supplies the body, subject, delivery
        /// time and MAPI attachments. fld is the folder under which attachments are saved. Every
        /// section sits in its own try, so a section that throws leaves its placeholders as they
        /// are in the template while later sections still run. If the outer try fails, the method
        /// returns without writing the result.
        /// </summary>
        void WriteMessageHtml(Aspose.Email.MailMessage msg, Aspose.Email.Mapi.MapiMessage item, string PDFFIle, string fld)
        {
            try
            {
                // The template path is folderNameTemplate, a separator, and the GetString675 name.
                string htmlpath = folderNameTemplate + StringTable.CachedString15() + StringTable.GetString675();


                // The copy overwrites PDFFIle, so if the method fails before the final write, the
                // file holds the unfilled template.
                System.IO.File.Copy(htmlpath, PDFFIle, true);

                // The whole page is edited as one UTF-8 string, propForm, and every section below
                // searches and rewrites that same string.
                byte[] htmlbyte = File.ReadAllBytes(PDFFIle);
                string propForm = System.Text.Encoding.UTF8.GetString(htmlbyte);


                //Attachments
                try
                {
                    // RESTR_EMBEDIMG collects the attachment listing: a header, one block per
                    // saved attachment, and a closing terminator.
                    string RESTR_EMBEDIMG = string.Empty;
                    string FLD = fld + StringTable.CachedString15() + StringTable.GetString676();

                    // The attachment folder and the listing header are created only when either
                    // collection has items; otherwise no listing is inserted.
                    if (msg.Attachments.Count > 0 || item.Attachments.Count > 0)
                    {
                        if (!System.IO.Directory.Exists(FLD))
                        {
                            System.IO.Directory.CreateDirectory(FLD);
                        }
                        try
                        {
                            string RESTR_CMNT1 = StringTable.GetString677();
                            RESTR_EMBEDIMG = RESTR_CMNT1 + StringTable.GetString679();
                        }
                        catch { }
                    }

                    // MAPI attachments are listed only when their DisplayName occurs in the HTML
                    // body text, which is how embedded images are picked out.
                    Aspose.Email.Mapi.MapiAttachmentCollection collection = item.Attachments;
                    for (int i = 0; i < collection.Count; i++)
                    {
                        Aspose.Email.Mapi.MapiAttachment attach1 = collection[i];

                        // Check whether this attachment is embedded image , currently this concept is considered only for HTML body

                        if (item.BodyHtml.Contains(attach1.DisplayName))
                        {
                            try
                            {
                                //Get contentID of the Image attachment if it exists
                                string Content = string.Empty;
                                try
                                {
                                    // When both tags exist, the value under PR_ATTACH_CONTENT_ID
                                    // is taken rather than the _W one.
                                    if ((attach1.Properties.ContainsKey(Aspose.Email.Mapi.MapiPropertyTag.PR_ATTACH_CONTENT_ID)) || (attach1.Properties.ContainsKey(Aspose.Email.Mapi.MapiPropertyTag.PR_ATTACH_CONTENT_ID_W)))
                                    {
                                        Content = attach1.Properties.ContainsKey(Aspose.Email.Mapi.MapiPropertyTag.PR_ATTACH_CONTENT_ID) ? attach1.Properties[Aspose.Email.Mapi.MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString() : attach1.Properties[Aspose.Email.Mapi.MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString();
                                    }
                                }
                                catch { }

                                string Filename = string.Empty;
                                // The saved name falls back from LongFileName to DisplayName to
                                // FileName, and stays empty if all three are null.
                                if (attach1.LongFileName != null) Filename = attach1.LongFileName;
                                else if (attach1.DisplayName != null) Filename = attach1.DisplayName;
                                else if (attach1.FileName != null) Filename = attach1.FileName;

                                // Path.GetFileName keeps only the last path component, so the file
                                // is saved directly inside FLD.
                                string savepath = FLD + StringTable.CachedString15() + Path.GetFileName(Filename);
                                attach1.Save(savepath);

                                // An attachment is listed only if saving it produced a file.
                                if (File.Exists(savepath))
                                {
                                    long fileLength = new FileInfo(savepath).Length;

                                    // Each block starts with GetString680. Every field is then
                                    // appended as its label, the value wrapped between two copies
                                    // of GetString682, and CachedString18.
                                    string RESTR_IMG = StringTable.GetString680() + StringTable.CachedString18();

                                    string extension = string.Empty;
                                    if (attach1.Extension != null)
                                    {
                                        extension = attach1.Extension;
                                    }
                                    else
                                    {
                                        // Without an Extension, the text after the last
                                        // GetString539 in the name is used, and the extension is
                                        // empty if that string does not occur.
                                        int ind = Filename.LastIndexOf(StringTable.GetString539());
                                        if (ind != -1)
                                        {
                                            extension = Filename.Substring(ind + 1);
                                        }
                                    }
                                    RESTR_IMG = RESTR_IMG + StringTable.GetString681() + StringTable.GetString682() + extension + StringTable.GetString682() + StringTable.CachedString18();

                                    string SIZE = StringTable.GetString683();
                                    // The byte count is formatted with the format string
                                    // GetString683.
                                    string size = fileLength.ToString(SIZE);
                                    RESTR_IMG = RESTR_IMG + StringTable.GetString684() + StringTable.GetString682() + size + StringTable.GetString682() + StringTable.CachedString18();

                                    // The content-ID field is added only when a non-empty ID was
                                    // found.
                                    if (Content.Length > 0) RESTR_IMG = RESTR_IMG + StringTable.GetString685() + StringTable.GetString682() + Content + StringTable.GetString682() + StringTable.CachedString18();

                                    RESTR_IMG = RESTR_IMG + StringTable.GetString686() + StringTable.GetString682() + attach1.MimeTag.ToString() + StringTable.GetString682() + StringTable.CachedString18();

                                    RESTR_IMG = RESTR_IMG + StringTable.GetString687() + StringTable.GetString682() + Filename + StringTable.GetString682() + StringTable.CachedString18();

                                    string path = string.Empty;
                                    string readpath = savepath;
                                    // The listed path is relative to the output folder: the length
                                    // of outputPathTextBox.Text plus one separator is stripped.
                                    // This assumes savepath starts with that folder. If the folder
                                    // text is longer than savepath, Remove throws, and the
                                    // attachment stays saved but is not listed.
                                    path = readpath.Remove(0, outputPathTextBox.Text.ToString().Length + 1);
                                    path = path.Replace(StringTable.CachedString15(), StringTable.GetString495());

                                    // The last field of a block ends with GetString689 instead of
                                    // CachedString18.
                                    RESTR_IMG = RESTR_IMG + StringTable.GetString688() + StringTable.GetString682() + path + StringTable.GetString682() + StringTable.GetString689();

                                    RESTR_EMBEDIMG = RESTR_EMBEDIMG + RESTR_IMG;

                                }
                            }
                            catch { }
                        }
                    }

                    // Normal Attachments

                    foreach (Aspose.Email.Attachment attach in msg.Attachments)
                    {
                        try
                        {
                            // Every attachment in msg is saved and listed, whether or not the body
                            // refers to it. Names come from attach.Name.
                            string savepath = FLD + StringTable.CachedString15() + Path.GetFileName(attach.Name);
                            attach.Save(savepath);

                            if (File.Exists(savepath))
                            {
                                long fileLength = new FileInfo(savepath).Length;

                                string RESTR_IMG = StringTable.GetString680() + StringTable.CachedString18();

                                string extension = string.Empty;
                                // Unlike the MAPI pass, the extension comes only from the name.
                                int ind = attach.Name.LastIndexOf(StringTable.GetString539());
                                if (ind != -1)
                                {
                                    extension = attach.Name.Substring(ind + 1);
                                }
                                RESTR_IMG = RESTR_IMG + StringTable.GetString681() + StringTable.GetString682() + extension + StringTable.GetString682() + StringTable.CachedString18();

                                string SIZE = StringTable.GetString683();
                                string size = fileLength.ToString(SIZE);
                                RESTR_IMG = RESTR_IMG + StringTable.GetString684() + StringTable.GetString682() + size + StringTable.GetString682() + StringTable.CachedString18();

                                // The type field is the MIME media type of the attachment's
                                // ContentType.
                                RESTR_IMG = RESTR_IMG + StringTable.GetString686() + StringTable.GetString682() + attach.ContentType.MediaType.ToString() + StringTable.GetString682() + StringTable.CachedString18();

                                RESTR_IMG = RESTR_IMG + StringTable.GetString687() + StringTable.GetString682() + attach.Name + StringTable.GetString682() + StringTable.CachedString18();

                                string path = string.Empty;
                                string readpath = savepath;
                                path = readpath.Remove(0, outputPathTextBox.Text.ToString().Length + 1);
                                path = path.Replace(StringTable.CachedString15(), StringTable.GetString495());

                                RESTR_IMG = RESTR_IMG + StringTable.GetString688() + StringTable.GetString682() + path + StringTable.GetString682() + StringTable.GetString689();

                                RESTR_EMBEDIMG = RESTR_EMBEDIMG + RESTR_IMG;

                            }
                        }
                        catch { }
                    }

                    // The listing is closed only under the same condition that opened it.
                    if (msg.Attachments.Count > 0 || item.Attachments.Count > 0)
                    {

                        // GetString678 terminates the listing that GetString677 and GetString679
                        // opened.
                        string RESTR_END = StringTable.GetString678();

                        RESTR_EMBEDIMG = RESTR_EMBEDIMG + RESTR_END;

                        //Find the index before which the attachments are inserted
                        string basis = StringTable.GetString690();
                        // The listing is inserted in front of the first GetString690, so that
                        // marker stays intact; it is also the non-HTML body start marker, which
                        // the body section searches for next. If the marker is missing, findex is
                        // -1, Insert throws, and the listing is dropped.
                        int findex = propForm.IndexOf(basis, 0);

                        //Insert the attachments
                        propForm = propForm.Insert(findex, RESTR_EMBEDIMG);

                    }
                }
                catch { }


                //Body

                try
                {
                    string BodySTR1 = string.Empty;
                    string BodySTR2 = string.Empty;

                    // HTML and plain bodies use different marker pairs in the template.
                    if (item.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
                    {
                        BodySTR1 = StringTable.GetString691();
                        BodySTR2 = StringTable.GetString692();
                    }
                    else
                    {
                        BodySTR1 = StringTable.GetString690();
                        BodySTR2 = StringTable.GetString693();
                    }

                    //Find a body string indexes and remove them from the Prop format(they are just substitution variables
                    int bind = propForm.IndexOf(BodySTR1, 0);
                    // The end marker is searched from the start index, so the first end marker
                    // after the start is taken. For example, a start at 100 and an end marker of
                    // length 10 at 180 remove 90 characters from index 100. If the start marker is
                    // missing, IndexOf with a start of -1 throws, and the body section is skipped
                    // with propForm unchanged.
                    int secondind = propForm.IndexOf(BodySTR2, bind);
                    secondind = secondind + BodySTR2.Length;

                    //Remove a substring with the above two indexes using length positions
                    propForm = propForm.Remove(bind, (secondind - bind));

                    //pass the removed order to a combination of string
                    string combinebody = string.Empty;
                    string BODY = string.Empty;
                    if (item.BodyType == Aspose.Email.Mapi.BodyContentType.Html) BODY = item.BodyHtml;
                    else BODY = item.Body;

                    // Two text substitutions are applied to the body before it is inserted.
                    BODY = BODY.Replace(StringTable.GetString694(), StringTable.GetString695());
                    BODY = BODY.Replace(StringTable.GetString696(), StringTable.GetString697());

                    // The body is wrapped in its own marker pair again, so the markers remain in
                    // the page.
                    combinebody = BodySTR1 + StringTable.GetString679() + BODY + BodySTR2;

                    //Replace the body Index
                    propForm = propForm.Insert(bind, combinebody);
                }
                catch { }


                //CC
                try
                {
                    string CChead = string.Empty;
                    // The CC block is built only when there are CC addresses.
                    if (msg.CC.Count > 0) CChead = StringTable.GetString698();

                    // Each address block is GetString699, then the address field, then the user
                    // name field, then GetString702.
                    for (int i = 0; i < msg.CC.Count; i++)
                    {
                        string username = msg.CC[i].User;
                        string useremail = msg.CC[i].Address;
                        CChead = CChead + StringTable.GetString699();
                        CChead = CChead + StringTable.GetString700() + StringTable.GetString682() + useremail + StringTable.GetString682() + StringTable.CachedString18();
                        CChead = CChead + StringTable.GetString701() + StringTable.GetString682() + username + StringTable.GetString682() + StringTable.CachedString18();
                        CChead = CChead + StringTable.GetString702();
                    }
                    // The list is closed with GetString703 after the last address.
                    if (msg.CC.Count > 0) CChead = CChead + StringTable.GetString703();

                    //Find the cc placeholder and insert the list before it
                    if (msg.CC.Count > 0 && CChead.Length > 0)
                    {
                        // The CC list goes in front of GetString704, which is also the To start
                        // marker. The To section below replaces that marker with GetString709, so
                        // CC must run first to find it.
                        string checkcc = StringTable.GetString704();
                        int ccind = propForm.IndexOf(checkcc, 0);

                        //Insert the CC list
                        propForm = propForm.Insert(ccind, CChead);
                    }
                }
                catch { }


                //From
                try
                {
                    // The From span runs from GetString705 to the first GetString706 after it.
                    string checkfromind1 = StringTable.GetString705();
                    string checkfromind2 = StringTable.GetString706();
                    int frmind = propForm.IndexOf(checkfromind1, 0);
                    int secondind = propForm.IndexOf(checkfromind2, frmind);
                    secondind = secondind + checkfromind2.Length;

                    //Remove a substring with the above two indexes using length positions
                    propForm = propForm.Remove(frmind, (secondind - frmind));

                    // The rewritten From span begins with GetString707 instead of the removed
                    // start marker and ends with GetString706 again.
                    string fromMAILID = StringTable.GetString707();
                    // Each sender block has the same shape as a CC block.
                    for (int i = 0; i < msg.From.Count; i++)
                    {
                        string username = msg.From[i].User;
                        string useremail = msg.From[i].Address;
                        fromMAILID = fromMAILID + StringTable.GetString699();
                        fromMAILID = fromMAILID + StringTable.GetString700() + StringTable.GetString682() + useremail + StringTable.GetString682() + StringTable.CachedString18();
                        fromMAILID = fromMAILID + StringTable.GetString701() + StringTable.GetString682() + username + StringTable.GetString682() + StringTable.CachedString18();
                        fromMAILID = fromMAILID + StringTable.GetString702();
                    }
                    fromMAILID = fromMAILID + StringTable.GetString706();

                    //Replace the from Index again
                    propForm = propForm.Insert(frmind, fromMAILID);
                }
                catch { }


                //TO
                try
                {

                    // The To span runs from GetString704 to GetString708. Because it is searched
                    // from its first occurrence, the CC list inserted earlier stays outside it.
                    string checktoind1 = StringTable.GetString704();
                    string checktoind2 = StringTable.GetString708();
                    int toind = propForm.IndexOf(checktoind1, 0);
                    int secondind = propForm.IndexOf(checktoind2, toind);
                    secondind = secondind + checktoind2.Length;

                    //Remove a substring with the above two indexes using length positions
                    propForm = propForm.Remove(toind, (secondind - toind));

                    // The replacement begins with GetString709 and, after the address blocks, ends
                    // with GetString708 again.
                    string toMAILID = StringTable.GetString709();
                    for (int i = 0; i < msg.To.Count; i++)
                    {
                        string username = msg.To[i].User;
                        string useremail = msg.To[i].Address;
                        toMAILID = toMAILID + StringTable.GetString699();
                        toMAILID = toMAILID + StringTable.GetString700() + StringTable.GetString682() + useremail + StringTable.GetString682() + StringTable.CachedString18();
                        toMAILID = toMAILID + StringTable.GetString701() + StringTable.GetString682() + username + StringTable.GetString682() + StringTable.CachedString18();
                        toMAILID = toMAILID + StringTable.GetString702();
                    }
                    toMAILID = toMAILID + StringTable.GetString708();

                    //Replace the to Index again
                    propForm = propForm.Insert(toind, toMAILID);
                }
                catch { }


                //SUBJECT
                try
                {
                    // The subject is placed between its own markers with GetString679, so the
                    // markers stay in the page.
                    string checksubind1 = StringTable.GetString710();
                    string checksubind2 = StringTable.GetString711();
                    int toind = propForm.IndexOf(checksubind1, 0);
                    int secondind = propForm.IndexOf(checksubind2, toind);
                    secondind = secondind + checksubind2.Length;

                    //Remove a substring with the above two indexes using length positions
                    propForm = propForm.Remove(toind, (secondind - toind));

                    string subject = string.Empty;
                    subject = checksubind1 + StringTable.GetString679() + item.Subject + checksubind2;

                    //Replace the subject Index again
                    propForm = propForm.Insert(toind, subject);
                }
                catch { }


                //Delivery time
                try
                {
                    // This first date slot uses markers GetString712 and GetString713.
                    string checkdateind1 = StringTable.GetString712();
                    string checkdateind2 = StringTable.GetString713();
                    int sntind = propForm.IndexOf(checkdateind1, 0);
                    int secondind = propForm.IndexOf(checkdateind2, sntind);
                    secondind = secondind + checkdateind2.Length;

                    //Remove a substring with the above two indexes using length positions
                    propForm = propForm.Remove(sntind, (secondind - sntind));

                    // The date is built from its parts with no zero padding; for example, month 3
                    // and minute 5 appear as "3" and "5". Parts are separated by CachedString352,
                    // GetString714 and GetString715.
                    string DATE = item.DeliveryTime.Year.ToString() + StringTable.CachedString352() + item.DeliveryTime.Month.ToString() + StringTable.CachedString352() + item.DeliveryTime.Day.ToString() + StringTable.GetString714() + item.DeliveryTime.Hour.ToString() + StringTable.GetString715() + item.DeliveryTime.Minute.ToString() + StringTable.GetString715() + item.DeliveryTime.Second.ToString();


                    string dateChange = string.Empty;
                    dateChange = checkdateind1 + StringTable.GetString679() + DATE + checkdateind2;

                    //Replace the details
                    propForm = propForm.Insert(sntind, dateChange);
                }
                catch { }


                //Delivery time
                try
                {
                    // The second date slot, between GetString716 and GetString717, is also filled
                    // from DeliveryTime.
                    string checkrecind1 = StringTable.GetString716();
                    string checkrecind2 = StringTable.GetString717();
                    int recind = propForm.IndexOf(checkrecind1, 0);
                    int secondind = propForm.IndexOf(checkrecind2, recind);
                    secondind = secondind + checkrecind2.Length;

                    //Remove a substring with the above two indexes using length positions
                    propForm = propForm.Remove(recind, (secondind - recind));

                    // The date is built the same way as in the first slot, so both slots show the
                    // same text.
                    string DATE = item.DeliveryTime.Year.ToString() + StringTable.CachedString352() + item.DeliveryTime.Month.ToString() + StringTable.CachedString352() + item.DeliveryTime.Day.ToString() + StringTable.GetString714() + item.DeliveryTime.Hour.ToString() + StringTable.GetString715() + item.DeliveryTime.Minute.ToString() + StringTable.GetString715() + item.DeliveryTime.Second.ToString();


                    string dateChange = string.Empty;
                    dateChange = checkrecind1 + StringTable.GetString679() + DATE + checkrecind2;

                    //Replace the details
                    propForm = propForm.Insert(recind, dateChange);
                }
                catch { }


                //Delivery time
                try
                {
                    // The third date slot, between GetString718 and GetString719, again uses
                    // DeliveryTime.
                    string checkhisind1 = StringTable.GetString718();
                    string checkhisind2 = StringTable.GetString719();
                    int hisind = propForm.IndexOf(checkhisind1, 0);
                    int secondind = propForm.IndexOf(checkhisind2, hisind);
                    secondind = secondind + checkhisind2.Length;

                    //Remove a substring with the above two indexes using length positions
                    propForm = propForm.Remove(hisind, (secondind - hisind));

                    // The date is built the same way again, so all three slots show the same text.
                    string DATE = item.DeliveryTime.Year.ToString() + StringTable.CachedString352() + item.DeliveryTime.Month.ToString() + StringTable.CachedString352() + item.DeliveryTime.Day.ToString() + StringTable.GetString714() + item.DeliveryTime.Hour.ToString() + StringTable.GetString715() + item.DeliveryTime.Minute.ToString() + StringTable.GetString715() + item.DeliveryTime.Second.ToString();


                    string hisChange = string.Empty;
                    hisChange = checkhisind1 + StringTable.GetString679() + DATE + checkhisind2;

                    //Replace the details
                    propForm = propForm.Insert(hisind, hisChange);
                }
                catch { }


                //Title
                if (item.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
                {
                    try
                    {
                        // For HTML bodies, the text between GetString720 and GetString721 is
                        // replaced by the constant GetString722, not by the subject.
                        string checktitleind1 = StringTable.GetString720();
                        string checktitleind2 = StringTable.GetString721();
                        int tittleind = propForm.IndexOf(checktitleind1, 0);
                        int secondind = propForm.IndexOf(checktitleind2, tittleind);
                        secondind = secondind + checktitleind2.Length;

                        //Remove a substring with the above two indexes using length positions
                        propForm = propForm.Remove(tittleind, (secondind - tittleind));

                        string tittleChange = string.Empty;
                        // After this section, propForm is written to PDFFIle once as UTF-8 bytes,
                        // replacing the template copy.
                        tittleChange = checktitleind1 + StringTable.GetString722() + checktitleind2;
                        //Replace the details
                        propForm = propForm.Insert(tittleind, tittleChange);
                    }
                    catch { }
                }


                //Save propstr to byte and overwrite the output file
                File.WriteAllBytes(PDFFIle, System.Text.Encoding.UTF8.GetBytes(propForm));
            }
            catch { }
        }
    }
}
