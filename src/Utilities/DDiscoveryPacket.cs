/*
 * Parses and builds the body of a device discovery message that follows the header handled by
 * DLandapPacket. The byte-array constructor lets the base read the header, which sets where the
 * body starts (offset 22 or 30). It then reads a 312-byte body at fixed offsets. getDataStream
 * writes the same fields back in the same order after the base header bytes. Text fields are
 * fixed-width, zero-padded UTF-8, and numbers use BitConverter's host byte order both ways. uuid,
 * the onVif fields, RemoteHost and LocalHost are not part of the byte layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rennonor.Utilities
{
    public class DDiscoveryPacket : DLandapPacket
    {
        public String uuid { get; set; }
        public String onVif_ip { get; set; }
        public String onVif_mac { get; set; }
        public String brandName { get; set; }
        public String productName { get; set; }
        public String modelName { get; set; }
        public String version { get; set; }
        public ushort productType { get; set; }
        public uint productHwSpec { get; set; }
        public byte[] mac { get; set; }
        public String cameraName { get; set; }
        public byte[] ip { get; set; }
        public ushort webPort { get; set; }
        public byte reserved { get; set; }
        public byte specifyDNS { get; set; }
        public byte[] netMask { get; set; }
        public byte[] gateway { get; set; }
        public byte[] primaryDNS { get; set; }
        public byte[] secondaryDNS { get; set; }
        public byte dhcp { get; set; }
        public String dateTime { get; set; }
        public ushort timeZone { get; set; }
        public byte dst { get; set; }
        public String RemoteHost { get; set; }
        public String LocalHost { get; set; }

        /// <summary>
        /// Only the two host strings are given values here, so every other reference field stays
        /// null until set; getDataStream throws on a null one.
        /// </summary>
        public DDiscoveryPacket() {
            this.RemoteHost = "";
            this.LocalHost = "";
        }

        /// <summary>
        /// The base constructor runs first and sets dataStreamHeaderLen, so every offset below is
        /// relative to the end of whichever header was found.
        /// </summary>
        public DDiscoveryPacket(byte[] dataStream) : base(dataStream)
        {
            // 312 is the end of the last field: dst is the single byte at body offset 311. With a
            // V1 header the stream must hold at least 22 + 312 = 334 bytes.
            if (dataStream.Length < dataStreamHeaderLen + 312)
                throw new ArgumentException("Data stream is too short for a discovery packet.", "dataStream");

            // Only trailing zero bytes are removed, which strips the padding of each fixed-width
            // text field.
            char[] charsToTrim = {'\0'};
            this.brandName = Encoding.UTF8.GetString(dataStream, this.dataStreamHeaderLen, 64).TrimEnd(charsToTrim);
            this.productName = Encoding.UTF8.GetString(dataStream, dataStreamHeaderLen + 64, 64).TrimEnd(charsToTrim);
            this.modelName = Encoding.UTF8.GetString(dataStream, dataStreamHeaderLen + 128, 32).TrimEnd(charsToTrim);
            this.version = Encoding.UTF8.GetString(dataStream, dataStreamHeaderLen + 160, 32).TrimEnd(charsToTrim);

            // Text occupies body bytes 0–191 (64 + 64 + 32 + 32), so the numeric fields start at
            // 192.
            this.productType = BitConverter.ToUInt16(dataStream, dataStreamHeaderLen + 192);
            this.productHwSpec = BitConverter.ToUInt32(dataStream, dataStreamHeaderLen + 194);


            this.mac = new byte[6];
            Array.Copy(dataStream, dataStreamHeaderLen + 198, this.mac, 0, 6);

            this.cameraName = Encoding.UTF8.GetString(dataStream, dataStreamHeaderLen + 204, 64).TrimEnd(charsToTrim);

            this.ip = new byte[4];
            Array.Copy(dataStream, dataStreamHeaderLen + 268, this.ip, 0, 4);
            this.webPort = BitConverter.ToUInt16(dataStream, dataStreamHeaderLen + 272);

            this.reserved = dataStream[dataStreamHeaderLen +274];
            this.specifyDNS = dataStream[dataStreamHeaderLen + 275];

            this.netMask = new byte[4];
            Array.Copy(dataStream, dataStreamHeaderLen + 276, this.netMask, 0, 4);

            this.gateway = new byte[4];
            Array.Copy(dataStream, dataStreamHeaderLen + 280, this.gateway, 0, 4);

            this.primaryDNS = new byte[4];
            Array.Copy(dataStream, dataStreamHeaderLen + 284, this.primaryDNS, 0, 4);

            this.secondaryDNS = new byte[4];
            Array.Copy(dataStream, dataStreamHeaderLen + 288, this.secondaryDNS, 0, 4);

            this.dhcp = dataStream[dataStreamHeaderLen + 292];

            // dateTime fills 293–308, leaving timeZone at 309–310 and dst at 311.
            this.dateTime = Encoding.UTF8.GetString(dataStream, dataStreamHeaderLen + 293, 16).TrimEnd(charsToTrim);
            this.timeZone = BitConverter.ToUInt16(dataStream, dataStreamHeaderLen + 309);
            this.dst = dataStream[dataStreamHeaderLen + 311];
        }

        public override byte[] getDataStream()
        {
            // Each buffer is cleared before reuse, so a shorter string is zero-padded instead of
            // keeping bytes from the previous field.
            byte[] ba64 = new byte[64];
            byte[] ba32 = new byte[32];
            byte[] ba16 = new byte[16];

            List<byte> combine = new List<byte>(base.getDataStream());

            Array.Clear(ba64, 0, ba64.Length);
            // The text must encode to at most 64 bytes, or GetBytes throws ArgumentException; the
            // count passed is in characters, not bytes.
            Encoding.UTF8.GetBytes(brandName, 0, brandName.Length, ba64, 0);
            combine.AddRange(ba64);

            Array.Clear(ba64, 0, ba64.Length);
            Encoding.UTF8.GetBytes(productName, 0, productName.Length, ba64, 0);
            combine.AddRange(ba64);

            Array.Clear(ba32, 0, ba32.Length);
            Encoding.UTF8.GetBytes(modelName, 0, modelName.Length, ba32, 0);
            combine.AddRange(ba32);

            Array.Clear(ba32, 0, ba32.Length);
            Encoding.UTF8.GetBytes(version, 0, version.Length, ba32, 0);
            combine.AddRange(ba32);

            combine.AddRange(BitConverter.GetBytes(productType));
            combine.AddRange(BitConverter.GetBytes(productHwSpec));
            // Arrays are appended at their current length, so mac must hold 6 bytes and ip,
            // netMask, gateway and both DNS arrays 4 each, or every later field shifts from the
            // parsed layout.
            combine.AddRange(mac);

            Array.Clear(ba64, 0, ba64.Length);
            Encoding.UTF8.GetBytes(cameraName, 0, cameraName.Length, ba64, 0);
            combine.AddRange(ba64);

            combine.AddRange(this.ip);
            combine.AddRange(BitConverter.GetBytes(this.webPort));
            combine.Add(this.reserved);
            combine.Add(this.specifyDNS);
            combine.AddRange(this.netMask);
            combine.AddRange(this.gateway);
            combine.AddRange(this.primaryDNS);
            combine.AddRange(this.secondaryDNS);
            combine.Add(this.dhcp);


            Array.Clear(ba16, 0, ba16.Length);
            Encoding.UTF8.GetBytes(dateTime, 0, dateTime.Length, ba16, 0);
            combine.AddRange(ba16);

            combine.AddRange(BitConverter.GetBytes(timeZone));
            combine.Add(dst);

            // With a V1 header and correctly sized arrays the result is 22 + 312 = 334 bytes.
            return combine.ToArray();
        }
    }
}
