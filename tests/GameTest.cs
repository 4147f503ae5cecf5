using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a fresh engine loop, the invariant culture and a private persistent data folder.
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
		Engine.Reset();
		TortezaMenuData.ValInit();			// the menu state of a fresh start, as the title's restart resets it
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(Application.persistentDataPath, true); } catch (IOException) { }
	}
}
