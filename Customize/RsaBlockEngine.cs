/*
 * Wraps an engine chosen lazily on the first processing call, from either CreateNativeEngine or
 * CreateManagedEngine. The engine and its native flag are kept together in one EngineHolder, so
 * threads replace both at once. Block sizes are fixed at construction from the key's bit length.
 * If the native engine throws while processing, it is disposed and replaced by a managed one, and
 * the call is retried once.
 */
using System;
using System.Threading;

internal sealed class RsaBlockEngine : ag, IDisposable
{
	private sealed class EngineHolder
	{
		public bool IsNative;

		public ag Engine;
	}

	private readonly al _key;

	private readonly bool _forEncryption;

	private readonly bool _preferSoftware;

	private readonly int _inputBlockSize;

	private readonly int _outputBlockSize;

	private EngineHolder _holder;

	private bool _initialized;

	private readonly object _sync = new object();

	public RsaBlockEngine(bool forEncryption, al key, bool preferSoftware = false)
	{
		_forEncryption = forEncryption;
		_key = key;
		_preferSoftware = preferSoftware;
		// This second assignment makes _preferSoftware true whatever the argument, so
		// EnsureInitialized always builds the managed engine.
		_preferSoftware = true;
		int bitLength = key.jqk().jrs();
		_inputBlockSize = GetInputBlockSize(bitLength, forEncryption);
		_outputBlockSize = GetOutputBlockSize(bitLength, forEncryption);
	}

	public bool IsForEncryption()
	{
		return _forEncryption;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int __n93834a89f2054dad1352a363()
	{
		return _inputBlockSize;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int __ned0e0f5011f104b96b17588d()
	{
		return _outputBlockSize;
	}

	/// <summary>
	/// For a 2048-bit key, encryption takes 255-byte input blocks and gives 256-byte output blocks,
	/// and decryption is the reverse. The one-byte-smaller side keeps each encrypted input
	/// numerically below the modulus.
	/// </summary>
	private static int GetInputBlockSize(int bitLength, bool forEncryption)
	{
		if (!forEncryption)
		{
			return (bitLength + 7) / 8;
		}
		return (bitLength - 1) / 8;
	}

	private static int GetOutputBlockSize(int bitLength, bool forEncryption)
	{
		if (!forEncryption)
		{
			return (bitLength - 1) / 8;
		}
		return (bitLength + 7) / 8;
	}

	public int __n93834a89f2054dad1352a363(byte[] input, int inOff, int length, byte[] output, int outOff, System.Security.Cryptography.RandomNumberGenerator rng)
	{
		EnsureInitialized();
		EngineHolder s = _holder;
		try
		{
			return s.Engine.__n93834a89f2054dad1352a363(input, inOff, length, output, outOff, rng);
		}
		catch when (s.IsNative)
		{
			FallBackToManaged();
			s = _holder;
			return s.Engine.__n93834a89f2054dad1352a363(input, inOff, length, output, outOff, rng);
		}
	}

	private void FallBackToManaged()
	{
		object obj = _sync;
		Monitor.Enter(obj);
		try
		{
			EngineHolder holder = _holder;
			// Another thread may already have replaced the native engine while this one waited for
			// the lock.
			if (!holder.IsNative)
			{
				return;
			}
			try
			{
				// Disposal errors are ignored so the switch to the managed engine still happens.
				IDisposable disposable = holder.Engine as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			catch
			{
			}
			ag engine = CreateManagedEngine(_forEncryption, _key);
			if (engine == null)
			{
				throw new InvalidOperationException();
			}
			_holder = new EngineHolder
			{
				IsNative = false,
				Engine = engine
			};
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	private void EnsureInitialized()
	{
		if (_initialized)
		{
			return;
		}
		object obj = _sync;
		Monitor.Enter(obj);
		try
		{
			// Checked again under the lock so that concurrent first calls create only one engine.
			if (_initialized)
			{
				return;
			}
			ag engine;
			if (!_preferSoftware && (engine = CreateNativeEngine(_forEncryption, _key)) != null)
			{
				_holder = new EngineHolder
				{
					IsNative = true,
					Engine = engine
				};
			}
			else
			{
				engine = CreateManagedEngine(_forEncryption, _key);
				if (engine == null)
				{
					throw new InvalidOperationException();
				}
				_holder = new EngineHolder
				{
					IsNative = false,
					Engine = engine
				};
			}
			_initialized = true;
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	protected ag CreateManagedEngine(bool forEncryption, al key)
	{
		return new cv(forEncryption, key);
	}

	protected ag CreateNativeEngine(bool forEncryption, al key)
	{
		return fy.axm(forEncryption, key);
	}

	public void Dispose()
	{
		// Only a disposable engine is disposed and cleared; otherwise the holder is left as it is.
		IDisposable disposable = _holder?.Engine as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
			_holder = null;
		}
	}
}
