/*
 * Persists a game-data object as AES-encrypted JSON in one file and keeps a SHA-256 hash of that
 * file in a separate system file, so a load can detect a changed or damaged game file. Awake keeps
 * a single instance, makes sure the system file exists, then loads. Save writes the game file,
 * hashes it and writes the system file. Load checks that hash, decrypts the data and hands the
 * JSON to the subclass's LoadJson. On a hash mismatch it saves the current data again. Subclasses
 * supply the key, the IV and the completion hooks.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using LitJson;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Core
{
	using Utility = UnityGame.Utility.Utility;

	/// <summary>
	/// セーブシステムの規定クラス
	/// </summary>
	public abstract class SaveSystem : Singleton<SaveSystem>
	{
		/// <summary>
		/// Backing field for _AppData; Save serializes whatever object it holds with JsonMapper.
		/// </summary>
		private SaveDataBase
			appData;

		/// <summary>
		/// Both strings are UTF-8 encoded for the cipher, so the IV must encode to 16 bytes to
		/// match the 128-bit block size.
		/// </summary>
		protected abstract String AesIV { get; }
		protected abstract String AesKey { get; }

		/// <summary>
		/// ロード時にJSONをデコードする際の規定メソッド
		/// </summary>
		protected abstract void LoadJson(String json);

		/// <summary>
		/// セーブ後に呼び出される規定メソッド（継承先で好きな処理を定義）
		/// </summary>
		protected abstract void CompletedSave();

		/// <summary>
		/// ロード後に呼び出される規定メソッド（継承先で好きな処理を定義）
		/// </summary>
		protected abstract void CompletedLoad();

		/// <summary>
		/// システム情報の定義クラス
		/// </summary>
		[Serializable]
		public class SystemData
		{
			/// <summary>
			/// Save writes VersionCode, but Load stores the value read from disk in Version, so
			/// Version reflects the file while VersionCode stays the current format.
			/// </summary>
			private const Int32
				VersionCode = 1;

			public Int32
				Version = VersionCode;
			public String
				HashCode = default(String);

			private Boolean
				isLoaded = false;

			public Boolean IsLoaded 
			{
				get { return isLoaded; }

				set { isLoaded = value; }
			}

			/// <summary>
			/// The layout is a random int, the version, two random ints, the length-prefixed
			/// HashCode, then two random ints; Load must read in exactly this order.
			/// </summary>
			public void Save(BinaryWriter w)
			{
				w.Write(Utility.GetRandom(Int32.MaxValue));   // ダミー
				w.Write(VersionCode);
				w.Write(Utility.GetRandom(Int32.MaxValue));   // ダミー
				w.Write(Utility.GetRandom(Int32.MaxValue));   // ダミー
				w.Write(HashCode);
				w.Write(Utility.GetRandom(Int32.MaxValue));   // ダミー
				w.Write(Utility.GetRandom(Int32.MaxValue));   // ダミー
			}

			/// <summary>
			/// Filler ints are read and discarded without any check; only Version and HashCode are
			/// kept.
			/// </summary>
			public void Load(BinaryReader r)
			{
				r.ReadInt32();   // ダミー
				Version  = r.ReadInt32();
				r.ReadInt32();   // ダミー
				r.ReadInt32();   // ダミー
				HashCode = r.ReadString();
				r.ReadInt32();   // ダミー
				r.ReadInt32();   // ダミー
			}
		}

		/// <summary>
		/// ゲーム情報の定義クラス
		/// </summary>
		[Serializable]
		public class SaveDataBase
		{}

		/// <summary>
		/// システム情報のファイル名
		/// </summary>
		private const string
			SystemFile = "system.bin";

		/// <summary>
		/// ゲーム情報のファイル名
		/// </summary>
		private const string
			GameFile   = "game.bin";
		
		/// <summary>
		/// セーブを無視するかどうか
		/// </summary>
		private Boolean
			isIgnore = false;

		/// <summary>
		/// セーブを無視するかどうか
		/// </summary>
		public bool IsIgnoreSave
		{
			get { return isIgnore; }

			set { isIgnore = value; }
		}

		/// <summary>
		/// システム情報インスタンス
		/// </summary>
		private SystemData
			_System = new SystemData();

		/// <summary>
		/// ゲーム情報インスタンス
		/// </summary>
		protected virtual SaveDataBase _AppData
		{
			get { return appData;  }

			set { appData = value; }
		}

		/// <summary>
		/// Duplicate instances destroy themselves before touching any file. The system file is
		/// ensured before Load, and if no copy exists, Save creates both files from the current
		/// _AppData.
		/// </summary>
		protected virtual void Awake()
		{
			if ( Instance != this )
			{
				Destroy( gameObject );
				return;
			}

			DontDestroyOnLoad( gameObject );

			CheckExistFile(SystemFile, Save);

			// ロード 
			Load();
		}

		/// <summary>
		/// Acts only when the file is missing at Utility.GetPath; it prefers copying from the
		/// Android files directory, otherwise it runs act.
		/// </summary>
		void CheckExistFile(string path, UnityAction act)
		{
			if (!File.Exists(Utility.GetPath(path)))
			{
				var inpath = GetInternalPath() + "/" + path;
				if (File.Exists(inpath))
				{
					File.Copy(inpath, Utility.GetPath(path));
				}
				else
				{
					act();
				}
			}
		}

		/// <summary>
		/// セーブ
		/// </summary>
		public void Save()
		{
			// While saving is ignored, nothing is written and CompletedSave is not called.
			if ( IsIgnoreSave ) return;

			String json = JsonMapper.ToJson( _AppData );

			// バイナリーシリアライズ
			using ( var stream = new MemoryStream() )
			{
				// leaveOpen keeps the stream usable after the writer is disposed, and disposing
				// flushes the length-prefixed JSON into it.
				using ( var writer = new BinaryWriter( stream, Encoding.UTF8, true ) )
				{
					writer.Write( json );
				}
				stream.Position = 0L;

				// GetBuffer can be longer than the written data; the extra bytes are harmless on
				// load because ReadString reads only the prefixed length.
				var buffer = EnCrypt( stream.GetBuffer() );

				using ( var saveStream = new FileStream( Utility.GetPath( GameFile ), FileMode.Create, FileAccess.ReadWrite ) )
				{
					saveStream.Write( buffer, 0, buffer.Length );

					saveStream.Position = 0L;

					// システムデータのロード
					if ( !_System.IsLoaded )
					{
						// Reads the old system record once, before its HashCode is replaced.
						LoadSystemData();
					}

					// ハッシュコードの計算
					_System.HashCode = GetHash( saveStream );
				}
			}

			// システム情報のシリアライズ
			using ( var writer = new BinaryWriter( new FileStream( Utility.GetPath( SystemFile ), FileMode.Create, FileAccess.Write ) ) )
			{
				_System.Save( writer );
				// Later saves then skip reading the system file.
				_System.IsLoaded = true;
			}

			CompletedSave();   // セーブ完了処理
		}

		/// <summary>
		/// システム情報のロード
		/// </summary>
		private void LoadSystemData()
		{
			try
			{
				using ( var reader = new BinaryReader( new FileStream( Utility.GetPath( SystemFile ), FileMode.Open, FileAccess.Read ) ) )
				{
					_System.Load( reader );
				}
			}
			catch { }
		}

		/// <summary>
		/// ロード
		/// </summary>
		void Load()
		{
			// システムデータのロード
			LoadSystemData();

			try
			{
				using ( var stream = new FileStream( Utility.GetPath( GameFile ), FileMode.Open, FileAccess.Read ) )
				{
					var hashCode = GetHash( stream );

					// ハッシュが違う or 無い（ファイル破損時のみ）
					if ( String.IsNullOrEmpty( _System.HashCode ) || _System.HashCode != hashCode )
					{
						Debug.LogError( "ファイル破損" );
						throw new Exception( "retry" );
					}

					// GetHash rewound the stream, so the whole file is read from the start.
					var buffer = new Byte[stream.Length];

					stream.Read( buffer, 0, buffer.Length );
					stream.Position = 0L;

					var data = Decrypt( buffer );

					// バイナリーデシリアライズ
					using ( var ms = new MemoryStream( data ) )
					using ( var reader = new BinaryReader( ms, Encoding.UTF8 ) )
					{
						LoadJson( reader.ReadString() );
					}
				}
			}
			catch ( Exception e ) 
			{
				// Matching on the message means only the hash check above triggers a re-save,
				// which rewrites both files from the current _AppData.
				if ( e.Message.Equals( "retry" ) )
				{
					// 再度セーブ
					Save();
				}
			} 
			
			CompletedLoad();   // ロード完了処理
		}

		/// <summary>
		/// 暗号化
		/// </summary>
		private Byte[] EnCrypt(Byte[] org)
		{
			// Zero padding in CBC rounds the plaintext up to a multiple of 16 bytes, so 37 bytes
			// become 48; Decrypt must use identical settings.
			var rm = new RijndaelManaged
			{
				BlockSize = 128,
				KeySize = 128,
				Padding = PaddingMode.Zeros,
				Mode = CipherMode.CBC,
				Key = Encoding.UTF8.GetBytes(AesKey),
				IV = Encoding.UTF8.GetBytes(AesIV)
			};

			Byte[] enabrypted = null;

			using ( var ms = new MemoryStream() )
			{
				using ( var encrypto = new CryptoStream( ms, rm.CreateEncryptor(), CryptoStreamMode.Write ) )
				{
					encrypto.Write( org, 0, org.Length );

					// Without flushing the final block, ms would lack the last padded block.
					encrypto.FlushFinalBlock();
					enabrypted = ms.ToArray();
				}
			}
			return enabrypted;
		}

		/// <summary>
		/// 復号化
		/// </summary>
		private Byte[] Decrypt(Byte[] org)
		{
			var rm = new RijndaelManaged
			{
				BlockSize = 128,
				KeySize = 128,
				Padding = PaddingMode.Zeros,
				Mode = CipherMode.CBC,
				Key = Encoding.UTF8.GetBytes(AesKey),
				IV = Encoding.UTF8.GetBytes(AesIV)
			};

			Byte[] decrypted = new Byte[org.Length];
			using ( var decrypto = new CryptoStream( new MemoryStream( org ), rm.CreateDecryptor(), CryptoStreamMode.Read ) )
			{
				// A single Read may return fewer bytes, so the loop continues until the buffer is
				// full or the stream ends.
				for ( int n = 0, r; n < decrypted.Length && ( r = decrypto.Read( decrypted, n, decrypted.Length - n ) ) > 0; n += r ) {}
			}
			return decrypted;
		}

		/// <summary>
		/// ファイルからハッシュコードの取得
		/// </summary>
		private static String GetHash( FileStream file )
		{
			file.Position = 0L;

			byte[] bs = SHA256.Create().ComputeHash( file );

			StringBuilder result = new StringBuilder();
			foreach ( byte b in bs )
			{
				// Each byte becomes two lowercase hex digits, so the 32-byte digest gives the
				// 64-character string that is compared with HashCode.
				result.Append( b.ToString( "x2" ) );
			}

			file.Position = 0L;

			return result.ToString();
		}

		private string GetInternalPath()
		{
			// Asks the current Android activity, through JNI, for the canonical path of its files
			// directory.
			using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
			using (AndroidJavaObject filesDirObject = currentActivityObject.Call<AndroidJavaObject>("getFilesDir"))
			{
				return filesDirObject.Call<string>("getCanonicalPath");
			}
		}
	}
}
