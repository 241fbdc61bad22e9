// Stand-in for CRI File System (CriWare file plugin): a binder and loader reading plain files on this machine.
using System;
using System.IO;

public class CriFsBinder : IDisposable
{
	// An unbound binder reaches the machine's own file system; -1 when the file cannot be found.
	public long GetFileSize(string path)
	{
		try { return File.Exists(path) ? new FileInfo(path).Length : -1; }
		catch (Exception) { return -1; }
	}

	public void Dispose() { }
}

public class CriFsLoader : IDisposable
{
	public enum Status { Stop, Loading, Complete, Error }

	private Status m_status = Status.Stop;

	// The read is done at once: the status is Complete (or Error) when Load returns.
	public void Load(CriFsBinder binder, string path, long fileOffset, long loadSize, byte[] buffer)
	{
		if (m_status == Status.Loading) return;
		m_status = Status.Loading;
		try
		{
			using (var f = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				long size = Math.Min(Math.Min(loadSize, f.Length - fileOffset), buffer.Length);
				if (fileOffset < 0 || size < 0) { m_status = Status.Error; return; }
				f.Seek(fileOffset, SeekOrigin.Begin);
				int done = 0;
				while (done < size)
				{
					int n = f.Read(buffer, done, (int)size - done);
					if (n <= 0) break;
					done += n;
				}
			}
			m_status = Status.Complete;
		}
		catch (Exception) { m_status = Status.Error; }
	}

	public Status GetStatus() { return m_status; }
	public void Stop() { if (m_status == Status.Loading) m_status = Status.Stop; }
	public void Dispose() { m_status = Status.Stop; }
}
