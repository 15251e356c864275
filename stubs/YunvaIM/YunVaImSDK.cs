// Stands in for the YunvaIM voice-chat SDK (the "YaYa" voice messages of the chat): recording,
// playing, speech-to-text, upload and download of voice clips. Nothing is recorded or played: a
// recording is a silent AMR clip file as long as the key was held, and a clip's URL is its file
// path. Each request is answered on the next frame through YunvaIM.EventListenerManager, which
// also hands the answer to the callback the request was given.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace YunvaIM
{
	public class YunVaImSDK : MonoSingleton<YunVaImSDK>
	{
		private class Answer
		{
			public int m_frame;
			public ProtocolEnum m_protocol;
			public object m_resp;
		}

		private readonly List<Answer> m_answers = new List<Answer>();
		private string m_recordPath = "";
		private DateTime m_recordStart;
		private bool m_recording = false;

		/// <summary>Starts recording into filePath (an .amr file).</summary>
		public void RecordStartRequest(string filePath, string ext)
		{
			m_recordPath = filePath;
			m_recordStart = DateTime.Now;
			m_recording = true;
		}

		/// <summary>Ends the recording: writes the clip and answers its path and length.</summary>
		public void RecordStopRequest(Action<ImRecordStopResp> Response)
		{
			ImRecordStopResp resp = new ImRecordStopResp();
			if (m_recording)
			{
				m_recording = false;
				resp.time = (uint)(DateTime.Now - m_recordStart).TotalMilliseconds;
				resp.strfilepath = WriteSilentClip(m_recordPath, resp.time) ? m_recordPath : "";
			}
			Reply(ProtocolEnum.IM_RECORD_STOP_RESP, resp, Response);
		}

		/// <summary>"Plays" a local clip; the finish answer comes on the next frame.</summary>
		public void RecordStartPlayRequest(string filePath, string url, string ext, Action<ImRecordFinishPlayResp> Response)
		{
			ImRecordFinishPlayResp resp = new ImRecordFinishPlayResp();
			resp.result = File.Exists(filePath) ? 0 : 1;
			Reply(ProtocolEnum.IM_RECORD_FINISHPLAY_RESP, resp, Response);
		}

		public void RecordStopPlayRequest()
		{
		}

		/// <summary>Speech-to-text of a clip: a silent clip has no words; its URL is its path.</summary>
		public void SpeechStartRequest(string filePath, string ext, Action<ImSpeechStopResp> Response)
		{
			ImSpeechStopResp resp = new ImSpeechStopResp();
			resp.ext = ext;
			if (File.Exists(filePath))
			{
				resp.url = filePath;
			}
			else
			{
				resp.result = 1;
			}
			Reply(ProtocolEnum.IM_SPEECH_STOP_RESP, resp, Response);
		}

		/// <summary>Uploads a clip: its URL is its path.</summary>
		public void UploadFileRequest(string filePath, string fileId, Action<ImUploadFileResp> Response)
		{
			ImUploadFileResp resp = new ImUploadFileResp();
			resp.fileid = fileId;
			if (File.Exists(filePath))
			{
				resp.fileurl = filePath;
			}
			else
			{
				resp.result = 1;
				resp.msg = "no file " + filePath;
			}
			Reply(ProtocolEnum.IM_UPLOAD_FILE_RESP, resp, Response);
		}

		/// <summary>Downloads a clip: copies the file the URL names to filePath.</summary>
		public void DownLoadFileRequest(string url, string filePath, string fileId, Action<ImDownLoadFileResp> Response)
		{
			ImDownLoadFileResp resp = new ImDownLoadFileResp();
			resp.fileid = fileId;
			try
			{
				string source = url.StartsWith("file://") ? url.Substring(7) : url;
				string dir = Path.GetDirectoryName(filePath);
				if (!string.IsNullOrEmpty(dir))
				{
					Directory.CreateDirectory(dir);
				}
				File.Copy(source, filePath, true);
				resp.percent = 100;
			}
			catch (Exception e)
			{
				resp.result = 1;
				resp.msg = e.Message;
			}
			Reply(ProtocolEnum.IM_DOWNLOAD_FILE_RESP, resp, Response);
		}

		/// <summary>
		/// The callback listens on the protocol for this one answer; the answer goes out next frame.
		/// </summary>
		private void Reply<T>(ProtocolEnum protocol, T resp, Action<T> Response) where T : class
		{
			if (Response != null)
			{
				Callback<object> handler = null;
				handler = delegate(object data)
				{
					if (!ReferenceEquals(data, resp))
					{
						return;
					}
					EventListenerManager.RemoveListener(protocol, handler);
					Response(resp);
				};
				EventListenerManager.AddListener(protocol, handler);
			}
			Answer answer = new Answer();
			answer.m_frame = Time.frameCount;
			answer.m_protocol = protocol;
			answer.m_resp = resp;
			m_answers.Add(answer);
		}

		private void Update()
		{
			for (int i = 0; i < m_answers.Count; )
			{
				Answer answer = m_answers[i];
				if (answer.m_frame < Time.frameCount)
				{
					m_answers.RemoveAt(i);
					EventListenerManager.Invoke(answer.m_protocol, answer.m_resp);
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// An AMR-NB file: the "#!AMR\n" header and one NO_DATA frame (0x7C) per 20 ms.
		/// </summary>
		private static bool WriteSilentClip(string filePath, uint ms)
		{
			try
			{
				string dir = Path.GetDirectoryName(filePath);
				if (!string.IsNullOrEmpty(dir))
				{
					Directory.CreateDirectory(dir);
				}
				byte[] header = System.Text.Encoding.ASCII.GetBytes("#!AMR\n");
				byte[] data = new byte[header.Length + ms / 20];
				header.CopyTo(data, 0);
				for (int i = header.Length; i < data.Length; i++)
				{
					data[i] = 0x7C;
				}
				File.WriteAllBytes(filePath, data);
				return true;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
		}
	}
}
