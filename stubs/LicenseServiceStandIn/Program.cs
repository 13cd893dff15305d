// Stand-in for the licence service, which cannot be had here. The client reaches it through the
// product's own proxy setting: it accepts the proxy's CONNECT, serves TLS with a certificate it
// makes at start for the service's host in every server environment, and answers the SOAP 1.1
// calls the client makes from the request it got. It knows no licence key, so it refuses every
// activation with ID_ERR_INVALID_LICENSE_KEY.
//
// Usage: LicenseServiceStandIn <port on 127.0.0.1> <path of the certificate PEM to write>

using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;

int port = int.Parse(args[0]);
string[] environments = { "production", "acceptance", "mydev", "mydev1", "mydev2", "mydev3", "mydev4" };
X509Certificate2 certificate = MakeCertificate(environments.Select(e => e + ".licensing.example"));
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
File.WriteAllText(args[1], certificate.ExportCertificatePem() + "\n");
Console.WriteLine($"licence service stand-in: proxy on 127.0.0.1:{port}");
while (true)
{
    TcpClient client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Serve(client));
}

X509Certificate2 MakeCertificate(IEnumerable<string> hosts)
{
    using RSA key = RSA.Create(2048);
    // A subject of its own at every start, so that Mono's trust store, which files certificates
    // by subject, takes the new one in place of an earlier start's.
    var request = new CertificateRequest($"CN=licensing.example stand-in {Guid.NewGuid():N}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    foreach (string host in hosts)
        names.AddDnsName(host);
    request.CertificateExtensions.Add(names.Build());
    request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
    request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.KeyCertSign, false));
    request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
    using X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
}

async Task Serve(TcpClient client)
{
    using (client)
    {
        try
        {
            NetworkStream plain = client.GetStream();
            string connect = ReadHead(plain);
            if (connect == null || !connect.StartsWith("CONNECT "))
            {
                Write(plain, "HTTP/1.1 405 Method Not Allowed\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                return;
            }
            Write(plain, "HTTP/1.1 200 Connection established\r\n\r\n");
            using var tls = new SslStream(plain);
            await tls.AuthenticateAsServerAsync(certificate);
            string head;
            while ((head = ReadHead(tls)) != null)
            {
                var headers = head.Split("\r\n").Skip(1).Select(h => h.Split(':', 2)).Where(h => h.Length == 2)
                    .ToDictionary(h => h[0].Trim().ToLowerInvariant(), h => h[1].Trim());
                if (headers.TryGetValue("expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    Write(tls, "HTTP/1.1 100 Continue\r\n\r\n");
                byte[] body = new byte[headers.TryGetValue("content-length", out string length) ? int.Parse(length) : 0];
                int read = 0;
                while (read < body.Length)
                {
                    int n = tls.Read(body, read, body.Length - read);
                    if (n == 0)
                        return;
                    read += n;
                }
                (int status, string reply) = Answer(Encoding.UTF8.GetString(body));
                byte[] replyBytes = Encoding.UTF8.GetBytes(reply);
                Write(tls, $"HTTP/1.1 {status} {(status == 200 ? "OK" : "Internal Server Error")}\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: {replyBytes.Length}\r\n\r\n");
                tls.Write(replyBytes);
                tls.Flush();
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("licence service stand-in: " + e.Message);
        }
    }
}

// The head of an HTTP message up to its empty line; null when the peer closed the connection.
static string ReadHead(Stream stream)
{
    var head = new StringBuilder();
    while (!head.ToString().EndsWith("\r\n\r\n"))
    {
        int b = stream.ReadByte();
        if (b < 0)
            return null;
        head.Append((char)b);
    }
    return head.ToString(0, head.Length - 4);
}

static void Write(Stream stream, string text)
{
    stream.Write(Encoding.ASCII.GetBytes(text));
    stream.Flush();
}

static (int, string) Answer(string request)
{
    XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
    XNamespace service = "http://tempuri.org/";
    XElement call;
    try
    {
        call = XDocument.Parse(request).Root.Element(soap + "Body").Elements().First();
    }
    catch (Exception)
    {
        return Fault(soap, "The request is no SOAP 1.1 call.");
    }
    string Argument(string name) => (string)call.Element(service + name) ?? "";
    string operation = call.Name.LocalName;
    switch (operation)
    {
        case "HelloServer":
            return Reply(soap, service, operation, new XElement(service + "HelloServerResult", "Hello " + Argument("Name")));
        case "ActivateLicenseOnMachineLevelMultilanguage":
            string licenseKey = FromHex(Argument("LicenseKey_Enc"));
            string machineName = FromHex(Argument("MachineName_Enc"));
            Console.WriteLine($"licence service stand-in: refused key '{licenseKey}' for machine '{machineName}', token '{FromHex(Argument("Token_Enc"))}' {FromHex(Argument("Version_Enc"))}");
            XNamespace data = "http://schemas.datacontract.org/2004/07/PrivivexLicenseService";
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            return Reply(soap, service, operation, new XElement(service + operation + "Result",
                new XAttribute(XNamespace.Xmlns + "a", data), new XAttribute(XNamespace.Xmlns + "i", xsi),
                new XElement(data + "LicenseInfo", new XAttribute(xsi + "nil", true)),
                StatusInfo(data, StatusId.ID_ERR_INVALID_LICENSE_KEY, $"The license key '{licenseKey}' is not known."),
                new XElement(data + "TokenCollection")));
        default:
            return Fault(soap, $"The operation {operation} is not offered.");
    }
}

// The status: its ID hex-encoded, then every ID_* number, in the order the client's data
// contract reads them (ordinal order of the member names), then the hex-encoded message.
static XElement StatusInfo(XNamespace data, StatusId id, string message)
{
    var status = new XElement(data + "StatusInfo", new XElement(data + "ID", ToHex(((int)id).ToString())));
    foreach (string name in Enum.GetNames<StatusId>().OrderBy(n => n, StringComparer.Ordinal))
        status.Add(new XElement(data + name, (int)Enum.Parse<StatusId>(name)));
    status.Add(new XElement(data + "Message", ToHex(message)));
    return status;
}

static (int, string) Reply(XNamespace soap, XNamespace service, string operation, XElement result)
{
    var envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", soap),
        new XElement(soap + "Body", new XElement(service + operation + "Response", result)));
    return (200, envelope.ToString(SaveOptions.DisableFormatting));
}

static (int, string) Fault(XNamespace soap, string reason)
{
    var envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", soap),
        new XElement(soap + "Body", new XElement(soap + "Fault",
            new XElement("faultcode", "s:Client"), new XElement("faultstring", reason))));
    return (500, envelope.ToString(SaveOptions.DisableFormatting));
}

// The service's field encoding: a string's UTF-8 bytes as upper-case hex pairs.
static string ToHex(string text) => Convert.ToHexString(Encoding.UTF8.GetBytes(text));

static string FromHex(string hex) => Encoding.UTF8.GetString(Convert.FromHexString(hex));

enum StatusId
{
    ID_OK = 1,
    ID_ERR_GENERAL = 2,
    ID_ERR_INVALID_LICENSE_KEY = 3,
    ID_ERR_ALL_LICENSES_IN_USE = 4,
    ID_ERR_DATE_NOT_CORRECT = 5,
    ID_ERR_DB_GENERAL = 6,
    ID_ERR_ARG_NULL_EX = 7,
    ID_ERR_INVALID_USER_AUTHENTICATION = 8,
    ID_ERR_USER_AUTHENTICATION_MISSING = 9,
    ID_SHOW_MESSAGE_FROM_SERVICE = 10
}
