/*
 * Checks that the template zip writer and ZipHelper.Decompress work with System.IO.Compression in
 * both directions: reading what the project writes, and extracting what another writer produced.
 * The nested Storage and Generator replace the embedded templates with one descriptor "T" built
 * from the static Storage.Files. This lets WriteTemplate turn any file list into a real zip, and
 * the package test sets that field directly. Because the field is shared, the tests depend on
 * xUnit running the tests of one class one after another.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using DevExpress.Projects.Installers;
using DevExpress.Projects.Installers.Helpers;
using Xunit;

namespace DevExpress.Projects.Tests {
    public class ZipTests {
        /// <summary>
        /// Replaces the embedded template resources with a single descriptor under the ID "T",
        /// whose file list is filled from the static Files.
        /// </summary>
        class Storage : ProjectTemplateDescriptorStorage {
            internal static FileDescriptor[] Files;
            protected override void CreateEmbededResourceFileDescriptors() {
                Projects = new System.Collections.Generic.Dictionary<string, ProjectTemplateDescriptor>();
                var descriptor = new ProjectTemplateDescriptor() { TemplateID = "T" };
                descriptor.Files.AddRange(Files);
                Projects["T"] = descriptor;
            }
        }
        class Generator : TemplatesGenerator {
            protected override ProjectTemplateDescriptorStorage CreateProjectTemplateDescriptorStorage() { return new Storage(); }
        }
        /// <summary>
        /// Returns a fresh, unused path in the temp folder; callers add ".zip" for an archive or
        /// use it bare as an extraction folder.
        /// </summary>
        static string TempPath() { return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")); }
        /// <summary>
        /// Files must be stored before the generator runs, because Storage copies them into the "T"
        /// descriptor when it builds its dictionary; the zip path is returned so the test can open
        /// the archive.
        /// </summary>
        static string WriteTemplate(params FileDescriptor[] files) {
            Storage.Files = files;
            string path = TempPath() + ".zip";
            new Generator().GenerateAndSaveTemplate("T", path, new TemplateInfo(true, true, SupportedLanguage.CS), null);
            return path;
        }

        [Fact]
        public void TemplateZipReadsBackWithSystemIOCompression() {
            // A fixed seed gives the same large, barely compressible content on every run.
            var big = new byte[100000];
            new Random(1).NextBytes(big);
            var files = new[] {
                new FileDescriptor { FileName = "T.vstemplate", FileContent = Encoding.ASCII.GetBytes("123456789") },
                new FileDescriptor { FileName = "Sub/Form1.cs", FileContent = big },
                new FileDescriptor { FileName = "Übersicht.txt", FileContent = new byte[0] } };
            // Taken two seconds early because zip timestamps have a two-second resolution, so a
            // time stamped just now can be rounded down below the moment of writing.
            DateTime before = DateTime.Now.AddSeconds(-2);
            string path = WriteTemplate(files);
            using(ZipArchive zip = ZipFile.OpenRead(path)) {
                // Names and their order must come back unchanged, including the subfolder path and
                // the non-ASCII name.
                Assert.Equal(files.Select(f => f.FileName), zip.Entries.Select(e => e.FullName));
                foreach(FileDescriptor file in files) {
                    ZipArchiveEntry entry = zip.GetEntry(file.FileName);
                    var read = new MemoryStream();
                    using(Stream s = entry.Open()) s.CopyTo(read);
                    // Covers the empty file too, which must read back as zero bytes.
                    Assert.Equal(file.FileContent, read.ToArray());
                    Assert.InRange(entry.LastWriteTime.DateTime, before, DateTime.Now);
                }
            }
            // The first local header's CRC-32 field (offset 14) holds the standard check value of "123456789".
            Assert.Equal(0xCBF43926U, BitConverter.ToUInt32(File.ReadAllBytes(path), 14));
        }

        /// <summary>
        /// The package folder gets the manifest with its placeholders replaced, the content types
        /// and the item template zip.
        /// </summary>
        [Fact]
        public void CreatePackageWritesManifestAndContentTypes() {
            // CreatePackage builds the item template through the Generator, so its single file
            // comes from here.
            Storage.Files = new[] { new FileDescriptor { FileName = "Form.cs", FileContent = new byte[] { 1 } } };
            string dir = TempPath(), root = Path.Combine(dir, "DevExpress.TemplateGallery.v16.2");
            new VSIXInstallHelper(new InstallInfo(new VisualStudioConfiguration_14_0(), dir, TemplateType.Item, SupportedLanguage.CS, new Generator(), "T", "T.v16.2.zip")).CreatePackage();
            string manifest = File.ReadAllText(Path.Combine(root, "extension.vsixmanifest"));
            // No "$" left means every placeholder in the manifest was substituted.
            Assert.DoesNotContain("$", manifest);
            Assert.Contains("<Identifier Id=\"DevExpress.TemplateGallery.v16.2\">", manifest);
            Assert.Contains("<VisualStudio Version=\"14.0\">", manifest);
            Assert.Contains("Extension=\"zip\"", File.ReadAllText(Path.Combine(root, "[Content_Types].xml")));
            // Exactly one copy of the named template zip, found at any depth under ItemTemplates.
            Assert.Single(Directory.GetFiles(Path.Combine(root, "ItemTemplates"), "T.v16.2.zip", SearchOption.AllDirectories));
        }

        [Fact]
        public void DecompressReadsOtherWritersZipAndSkipsEntriesOutsideTarget() {
            string zipPath = TempPath() + ".zip", target = TempPath();
            // This data is written by System.IO.Compression, not by the project's writer; its
            // repeating 0 to 6 pattern compresses well, so the entry is deflated rather than
            // stored.
            var data = Enumerable.Range(0, 70000).Select(i => (byte)(i % 7)).ToArray();
            using(ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create)) {
                using(Stream s = zip.CreateEntry("a/b.bin").Open()) s.Write(data, 0, data.Length);
                // The name points one level above the extraction folder; the test requires that
                // Decompress writes nothing there.
                using(Stream s = zip.CreateEntry("../evil.txt").Open()) s.WriteByte(1);
            }
            ZipHelper.Decompress(zipPath, target);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(target, "a", "b.bin")));
            Assert.False(File.Exists(Path.Combine(target, "..", "evil.txt")));
        }

        [Fact]
        public void DecompressCreatesFolderEntriesAsFolders() {
            string zipPath = TempPath() + ".zip", target = TempPath();
            using(ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create)) {
                // An explicit folder entry: a trailing slash and no data. Extracting it as a file
                // named "a" would leave no folder to hold "a/b.txt".
                zip.CreateEntry("a/");
                using(Stream s = zip.CreateEntry("a/b.txt").Open()) s.WriteByte(1);
            }
            ZipHelper.Decompress(zipPath, target);
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(Path.Combine(target, "a", "b.txt")));
        }

        [Fact]
        public void DecompressRejectsDataNotMatchingItsCrc() {
            string path = WriteTemplate(new FileDescriptor { FileName = "a.txt", FileContent = Encoding.ASCII.GetBytes("123456789") });
            byte[] bytes = File.ReadAllBytes(path);
            // The same bit is flipped in both copies of the CRC, so the two headers still agree
            // and only the check of the extracted data can fail.
            bytes[14] ^= 1;
            // Counting back from the end of this single-entry archive, which has no comment: the
            // 22-byte end-of-central-directory record, the 46-byte fixed central header and the
            // 5-byte name "a.txt" lead to the central header's start, and its CRC-32 sits 16 bytes
            // in.
            bytes[bytes.Length - 22 - 46 - 5 + 16] ^= 1; // the central directory entry's CRC-32
            File.WriteAllBytes(path, bytes);
            Assert.Throws<InvalidDataException>(() => ZipHelper.Decompress(path, TempPath()));
        }
    }
}
