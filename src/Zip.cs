using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Autodesk.Buzzsaw.BzLocation
{
	//From zlib documentation:
	//	deflateInit_     Initializes the internal stream state for compression. 
	//	deflate          Compresses as much data as possible, and stops when the input buffer becomes empty or the output buffer becomes full. 
	//	deflateEnd       Ends a deflate session and cleans up. If no error is detected, Z_OK is returned; Z_STREAM_ERROR is returned if the source stream state was inconsistent. 
	//	inflateInit_     Initializes the internal stream state for decompression. 
	//	inflate          Decompresses some of the data of the stream..
	//	inflateEnd       Ends an inflate session and cleans up. If no error is detected, Z_OK is returned; Z_STREAM_ERROR is returned if the source stream state was inconsistent. 
 
	public class Zip{

		/// <summary>
		/// Wraps the native zlib functions. Both directions read 16 KB of input at a time and drain
		/// output in 32 KB windows.
		/// </summary>
		private const int Z_DEFAULT_COMPRESSION = -1;
		/// <summary>
		/// Passed to the init calls, which reject an incompatible library version instead of
		/// running.
		/// </summary>
		private const String ZLIB_VERSION = "1.1.3";

		private const int Z_OK = 0;
		private const int Z_STREAM_END = 1;
		private const int Z_NO_FLUSH = 0;
		private const int Z_SYNC_FLUSH = 2;
		private const int Z_FULL_FLUSH = 3;
		private const int Z_FINISH = 4;


		//=============================================================================================
		// wrapper functions for the zlib DLL functions
		//=============================================================================================

		[DllImport("PPZlib123.dll")] 
		static extern int inflateInit_(ref z_stream stream, String version, int stream_size);

		[DllImport("PPZlib123.dll")] 
		static extern int deflateInit_(ref z_stream stream, int level, String version, int stream_size);

		[DllImport("PPZlib123.dll")] 
		static extern int deflate(ref z_stream stream, int flush);

		[DllImport("PPZlib123.dll")] 
		static extern int deflateEnd(ref z_stream stream);

		[DllImport("PPZlib123.dll")] 
		static extern int inflate(ref z_stream stream, int flush);

		[DllImport("PPZlib123.dll")] 
		static extern int inflateEnd(ref z_stream stream);
		//=============================================================================================


		//=============================================================================================
		// public API
		//=============================================================================================
		public static void Decompress(Stream compressedStream, Stream decompressedStream){
			z_stream stream = new z_stream();
			// Null allocator pointers make zlib use its default allocation routines.
			stream.zAlloc = IntPtr.Zero;
			stream.zFree = IntPtr.Zero; 
			stream.opaqe = IntPtr.Zero;

			IntPtr inputData = IntPtr.Zero;
			IntPtr outputBuffer = IntPtr.Zero;
	
			try{
				// The struct size lets the library check that the managed z_stream layout matches
				// its own.
				int retval = inflateInit_(ref stream, ZLIB_VERSION, Marshal.SizeOf(typeof(z_stream)));
				if(retval != Z_OK){
					throw new Exception("Error initing inflate stream: " + retval);
				}

				byte[] outputData = new byte[32768];
				byte[] inputBuffer = new byte[16384];
				outputBuffer = Marshal.AllocHGlobal(outputData.Length);
				inputData = Marshal.AllocHGlobal(inputBuffer.Length);

				// read the compressed data from the [compressed] stream, and pass it 
				//  to the decompression DLL
				//
				while(compressedStream.Position < compressedStream.Length){
					int bytesRead = compressedStream.Read(inputBuffer, 0, inputBuffer.Length);
					Marshal.Copy(inputBuffer, 0, inputData, bytesRead);
					stream.avail_in = (uint)bytesRead;
					stream.next_in = inputData;

					// The output window is reset on each pass, and the inner loop repeats until
					// the library has consumed all the input bytes or the stream has ended; any bytes
					// after its end are ignored.
					while(stream.avail_in > 0){
						stream.next_out = outputBuffer;
						stream.avail_out = (uint)outputData.Length;

						retval = inflate(ref stream, Z_NO_FLUSH);

						// Bytes produced = window size minus space left. For example, 32768 -
						// 30000 = 2768 bytes written.
						int decompressedBytes = outputData.Length - (int)stream.avail_out;

						Marshal.Copy(outputBuffer, outputData, 0, decompressedBytes);
						decompressedStream.Write(outputData, 0, decompressedBytes);

						if(retval == Z_STREAM_END) break;
						if(retval != Z_OK){
							throw new Exception("Error while inflating stream: " + retval);
						}
					}
				}

				// ask the decompress dll to dump out any remaining data it may have lying around
				//
				while(true){
					stream.next_out = outputBuffer;
					stream.avail_out = (uint)outputData.Length;

					retval = inflate(ref stream, Z_FINISH);

					int decompressedBytes = outputData.Length - (int)stream.avail_out;

					Marshal.Copy(outputBuffer, outputData, 0, decompressedBytes);
					decompressedStream.Write(outputData, 0, decompressedBytes);

					if(retval == Z_STREAM_END) break;
					if(retval != Z_OK){
						throw new Exception("Error while flushing inflate stream: " + retval);
					}
				}


				retval = inflateEnd(ref stream);
				if(retval != Z_OK){
					throw new Exception("Error while ending inflate stream: " + retval);
				}
			}
			catch(Exception e){
				// Frees zlib's state on any failure; a stream that was never set up or has
				// already ended is refused without harm.
				inflateEnd(ref stream);
				throw e;
			}
			finally{
				if(outputBuffer != IntPtr.Zero){
					Marshal.FreeHGlobal(outputBuffer);
				}

				if(inputData != IntPtr.Zero){
					Marshal.FreeHGlobal(inputData);
				}
			}
		}

		public static void Compress(Stream uncompressedStream, Stream compressedStream){
			z_stream stream = new z_stream();
			stream.zAlloc = IntPtr.Zero;
			stream.zFree = IntPtr.Zero; 
			stream.opaqe = IntPtr.Zero;

			IntPtr inputData = IntPtr.Zero;
			IntPtr outputBuffer = IntPtr.Zero;
	
			try{
				// -1 selects zlib's default compression level.
				int retval = deflateInit_(ref stream, Z_DEFAULT_COMPRESSION, ZLIB_VERSION, Marshal.SizeOf(typeof(z_stream)));
				if(retval != Z_OK){
					throw new Exception("Error initing deflate stream: " + retval);
				}

				byte[] inputBuffer = new byte[16384];
				byte[] outputData = new byte[32768];
				inputData = Marshal.AllocHGlobal(inputBuffer.Length);
				outputBuffer = Marshal.AllocHGlobal(outputData.Length);

				while(uncompressedStream.Position < uncompressedStream.Length){
					int bytesRead = uncompressedStream.Read(inputBuffer, 0, inputBuffer.Length);
					Marshal.Copy(inputBuffer, 0, inputData, bytesRead);
					stream.next_in = inputData;
					stream.avail_in = (uint)bytesRead;

					while(stream.avail_in > 0){
						stream.next_out = outputBuffer;
						stream.avail_out = (uint)outputData.Length;
						retval = deflate(ref stream, Z_NO_FLUSH);

						int compressedBytes = outputData.Length - (int)stream.avail_out;
						Marshal.Copy(outputBuffer, outputData, 0, compressedBytes);
						compressedStream.Write(outputData, 0, compressedBytes);
					}
				}

				// ask the compress dll to dump out any remaining data it may have lying around
				//
				while(true){
					stream.next_out = outputBuffer;
					stream.avail_out = (uint)outputData.Length;
					retval = deflate(ref stream, Z_FINISH);

					int compressedBytes = outputData.Length - (int)stream.avail_out;
					Marshal.Copy(outputBuffer, outputData, 0, compressedBytes);
					compressedStream.Write(outputData, 0, compressedBytes);

					if(retval == Z_STREAM_END)break;
					if(retval != Z_OK){
						throw new Exception("Error while flushing stream: " + retval);
					}
				}

				retval = deflateEnd(ref stream);

				if(retval != Z_OK){
					throw new Exception("Error while ending stream: " + retval);
				}
			}
			catch(Exception e){
				// Frees zlib's state on any failure, as in Decompress.
				deflateEnd(ref stream);
				throw e;
			}
			finally{
				if(inputData != IntPtr.Zero){
					Marshal.FreeHGlobal(inputData);
				}

				if(outputBuffer != IntPtr.Zero){
					Marshal.FreeHGlobal(outputBuffer);
				}
			}
		}
		//=============================================================================================

		struct z_stream{
			/// <summary>
			/// Field order and widths must mirror the native z_stream. uint stands for the C
			/// unsigned long, which is 32-bit on Windows.
			/// </summary>
			public IntPtr next_in;  /* next input byte */
			public uint avail_in;  /* number of bytes available at next_in */
			public uint total_in;  /* total nb of input bytes read so far */
        
			public IntPtr next_out;  /* next output byte should be put there */
			public uint avail_out; /* remaining free space at next_out */
			public uint total_out; /* total nb of bytes output so far */
        
			public IntPtr msg;  /* last error message, NULL if no error */
			public IntPtr state; /* not visible by applications */
        
			public IntPtr zAlloc;  /* used to allocate the internal state */
			public IntPtr zFree;  /* used to free the internal state */
			public IntPtr opaqe;  /* private data object passed to zalloc and zfree */
        
			public int data_type;  /* best guess about the data type: ascii or binary */
			public uint adler;      /* adler32 value of the uncompressed data */
			public uint reserved;   /* reserved for future use */
		}
	}
}
