// Stands in for the SMTP server (appSettings smtp/port) that RMS.Communication.EmailSender sends
// alert mail to, and for the HTTP SMS gateway (appSettings SMSURL) of SMSSender. It listens on
// 127.0.0.1 and appends every mail (envelope and DATA) and every gateway request to a file.
// Usage: MailSink <smtpPort> <outFile> [httpPort]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

class MailSink
{
    static string outFile;

    static void Main(string[] args)
    {
        outFile = args[1];
        if (args.Length > 2)
        {
            HttpListener h = new HttpListener();
            h.Prefixes.Add("http://127.0.0.1:" + args[2] + "/");
            h.Start();
            new Thread(() => Http(h)) { IsBackground = true }.Start();
        }
        TcpListener l = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        l.Start();
        Console.WriteLine("listening");
        while (true)
        {
            TcpClient c = l.AcceptTcpClient();
            new Thread(() => Smtp(c)) { IsBackground = true }.Start();
        }
    }

    static void Record(string text)
    {
        lock (typeof(MailSink))
            File.AppendAllText(outFile, text + "\n");
    }

    static void Smtp(TcpClient c)
    {
        using (c)
        using (NetworkStream s = c.GetStream())
        using (StreamReader r = new StreamReader(s, Encoding.ASCII))
        using (StreamWriter w = new StreamWriter(s, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
        {
            w.WriteLine("220 127.0.0.1 MailSink");
            StringBuilder mail = new StringBuilder();
            string line;
            while ((line = r.ReadLine()) != null)
            {
                string cmd = line.ToUpperInvariant();
                // DATA is accepted even with no MAIL or RCPT before it, which a real SMTP server
                // refuses.
                if (cmd.StartsWith("DATA"))
                {
                    w.WriteLine("354 end with .");
                    while ((line = r.ReadLine()) != null && line != ".")
                        mail.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                    Record(mail.ToString());
                    mail.Clear();
                    w.WriteLine("250 queued");
                }
                else if (cmd.StartsWith("QUIT"))
                {
                    w.WriteLine("221 bye");
                    return;
                }
                else
                {
                    if (cmd.StartsWith("MAIL") || cmd.StartsWith("RCPT"))
                        mail.AppendLine(line);
                    // Any other command, EHLO and RSET included, gets a bare 250 with no checks,
                    // and RSET leaves the kept envelope lines in place, unlike real SMTP.
                    w.WriteLine("250 OK");
                }
            }
        }
    }

    static void Http(HttpListener h)
    {
        while (true)
        {
            HttpListenerContext ctx = h.GetContext();
            Record("SMS " + Uri.UnescapeDataString(ctx.Request.RawUrl));
            byte[] ok = Encoding.ASCII.GetBytes("OK");
            ctx.Response.OutputStream.Write(ok, 0, ok.Length);
            ctx.Response.Close();
        }
    }
}
