/*
 * Reads 16-bit unsigned values with their two bytes swapped, so big-endian data decodes correctly
 * on little-endian hosts.
 */
using System;
using UnityEngine;
using System.IO;

public class BinaryReaderMac:BinaryReader {
    public BinaryReaderMac(Stream stream)
        : base(stream) {
    }
    public override UInt16 ReadUInt16() {
        Byte[] buffer = base.ReadBytes(2);
        Array.Reverse(buffer);
        return BitConverter.ToUInt16(buffer, 0);
        
    }
}
