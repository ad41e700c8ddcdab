/*
 * Checks the HTTP layer that sits under the device calls. HttpResponse is fed a reply in pieces,
 * HttpRequest builds digest Authorization headers and POST bodies, and DHttpRequest reports a
 * refused connection. The response and request tests work on bytes alone, while the last test aims
 * at a free local port so that the connection is refused.
 */
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Rennonor.Utilities;
using Rennonor.Utilities.HttpResource;
using Xunit;

namespace Rennonor.Tests
{
    public class HttpTests
    {
        private static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        [Fact]
        public void ResponseIsParsedAcrossReadsAndKeepsABinaryBody()
        {
            HttpResponse response = new HttpResponse();
            // The header is cut mid-name across calls, so the parser has to buffer a partial line
            // until its CRLF arrives.
            response.ParseResponse(Ascii("HTTP/1.1 200 OK\r\nContent-Type: image/jpeg\r\nContent-Le"), 0, 53);
            response.ParseResponse(Ascii("ngth: 6\r\n"), 0, 9);
            byte[] last = Ascii("X-Frame: 1\r\n\r\n").Concat(new byte[] { 0xFF, 0xD8, 0x80, 0x00 }).ToArray();
            // Headers end at the blank line, and the four bytes after it, including 0x00 and bytes
            // above 0x7F, go into the body unchanged.
            response.ParseResponse(last, 0, last.Length);
            // Offset 2 and count 2 select only bytes 1 and 2, which bring the body to its
            // Content-Length of 6.
            response.ParseResponse(new byte[] { 9, 9, 1, 2 }, 2, 2);
            Assert.Equal(HttpStatusCode.OK, response.HttpStatusCode);
            Assert.Equal("image/jpeg", response.GetHeaderValue("Content-Type"));
            Assert.Equal("6", response.GetHeaderValue("Content-Length"));
            Assert.Equal("1", response.GetHeaderValue("X-Frame"));
            byte[] body = new byte[10];
            // Dequeue returns 6 although 10 were asked for, because only 6 body bytes were queued.
            Assert.Equal(6, response.ContentQueue.Dequeue(body, 0, 10));
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0x80, 0x00, 1, 2 }, body.Take(6).ToArray());
        }

        private static string Text(HttpRequest request)
        {
            return Encoding.UTF8.GetString(request.GetBytes());
        }

        [Fact]
        public void DigestHeaderCarriesTheWholeNonceAndQopOnlyWhenAsked()
        {
            HttpRequest request = new HttpRequest("GET", "/common/info.cgi");
            // With qop=auth the response is md5 of HA1:nonce:nc:cnonce:qop:HA2, where HA1 is md5
            // of user:realm:password and HA2 is md5 of method:uri.
            request.SetAuthentication(HttpAuthenticate.DIGEST, "admin", "secret", "Digest realm=\"cam\", nonce=\"bm9uY2U=\", qop=\"auth\"");
            string header = request.HttpHeader["Authorization"];
            // The cnonce differs on each call, so it is read back from the header and used to
            // build the expected hash.
            Match cnonce = Regex.Match(header, "cnonce=\"([0-9a-f]+)\"");
            Assert.True(cnonce.Success, header);
            string ha1 = DCryptography.md5("admin:cam:secret"), ha2 = DCryptography.md5("GET:/common/info.cgi");
            string expected = DCryptography.md5($"{ha1}:bm9uY2U=:00000001:{cnonce.Groups[1].Value}:auth:{ha2}");
            Assert.Equal($"Digest username=\"admin\",realm=\"cam\",nonce=\"bm9uY2U=\",uri=\"/common/info.cgi\",response=\"{expected}\",cnonce=\"{cnonce.Groups[1].Value}\",nc=00000001,qop=auth", header);

            // Without qop the response is md5 of HA1:nonce:HA2, and the header leaves out cnonce,
            // nc and qop.
            request.SetAuthentication(HttpAuthenticate.DIGEST, "admin", "secret", "Digest realm=\"cam\", nonce=\"abc\"");
            expected = DCryptography.md5($"{ha1}:abc:{ha2}");
            Assert.Equal($"Digest username=\"admin\",realm=\"cam\",nonce=\"abc\",uri=\"/common/info.cgi\",response=\"{expected}\"", request.HttpHeader["Authorization"]);
        }

        [Fact]
        public void PostContentIsSentAsGiven()
        {
            HttpRequest request = new HttpRequest("POST", "/config/datetime.cgi");
            request.SetPostContent("method=2&date=2026-12-14");
            // Content-Length counts the 24 bytes of the string body.
            Assert.EndsWith("Content-Length: 24\r\n\r\nmethod=2&date=2026-12-14", Text(request));
            byte[] data = { 0xFF, 0xD8, 0x80, 0x00 };
            request.SetPostContent(data);
            byte[] sent = request.GetBytes();
            // Only the bytes before the last four are decoded as ASCII, and the binary body is
            // compared as raw bytes.
            Assert.EndsWith("Content-Length: 4\r\n\r\n", Encoding.ASCII.GetString(sent, 0, sent.Length - 4));
            Assert.Equal(data, sent.Skip(sent.Length - 4).ToArray());
        }

        [Fact]
        public void PostToARefusingHostReturnsTheError()
        {
            // FreePort gives a port with nothing listening on it, so the connect is refused.
            DDeviceInfo deviceInfo = new DDeviceInfo { Host = "127.0.0.1", Port = CameraStandIn.FreePort().ToString(), ConfigFile = new DNT() };
            DHttpRequest http = new DHttpRequest();
            int status = http.start(DHttpRequest.HTTP_POST, $"http://127.0.0.1:{deviceInfo.Port}/config/datetime.cgi?method=2", null, deviceInfo, false);
            // On failure, start returns the WebExceptionStatus as an int and leaves the response
            // text empty.
            Assert.Equal((int)WebExceptionStatus.ConnectFailure, status);
            Assert.Equal("", http.getResponse());
        }
    }
}
