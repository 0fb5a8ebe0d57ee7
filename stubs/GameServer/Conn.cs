// Stand-in game server: one client connection. Packets are ushort size (whole packet),
// ushort main, ushort sub, then the body (see CmdStruct).
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

public class Conn {
	public User User;
	readonly TcpClient client;
	readonly NetworkStream stream;

	/// <summary>Reads packets on its own thread and hands each, under the server lock, to onPacket.</summary>
	public Conn(TcpClient client, object sync, Action<Conn, ushort, ushort, byte[]> onPacket, Action<Conn> onClose) {
		this.client = client;
		client.NoDelay = true;
		stream = client.GetStream();
		Thread t = new Thread(() => {
			try {
				byte[] head = new byte[CmdStruct.HeaderSize];
				while (ReadAll(head)) {
					byte[] body = new byte[BitConverter.ToUInt16(head, 0) - CmdStruct.HeaderSize];
					if (!ReadAll(body))
						break;
					lock (sync) {
						try {
							onPacket(this, BitConverter.ToUInt16(head, 2), BitConverter.ToUInt16(head, 4), body);
						} catch (Exception e) {
							Console.WriteLine("error in " + BitConverter.ToUInt16(head, 2) + "/" + BitConverter.ToUInt16(head, 4) + ": " + e.Message);
						}
					}
				}
			} catch (Exception) {
			}
			Close();
			lock (sync) {
				try {
					onClose(this);
				} catch (Exception e) {
					Console.WriteLine("error on close: " + e.Message);
				}
			}
		});
		t.IsBackground = true;
		t.Start();
	}

	bool ReadAll(byte[] buf) {
		int got = 0;
		while (got < buf.Length) {
			int n = stream.Read(buf, got, buf.Length - got);
			if (n <= 0)
				return false;
			got += n;
		}
		return true;
	}

	public void Send(ushort main, ushort sub, byte[] body) {
		byte[] p = new byte[CmdStruct.HeaderSize + body.Length];
		BitConverter.GetBytes((ushort)p.Length).CopyTo(p, 0);
		BitConverter.GetBytes(main).CopyTo(p, 2);
		BitConverter.GetBytes(sub).CopyTo(p, 4);
		body.CopyTo(p, CmdStruct.HeaderSize);
		try {
			stream.Write(p, 0, p.Length);
		} catch (Exception) {
			Close();
		}
	}

	public void Close() {
		client.Close();
	}
}
