// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices, which MonoGame does not have.
// Sign-in, the marketplace and the storage device selector are services of the console: this
// plain replacement keeps only the members LaserBreaker calls. Nobody is signed in at start;
// ShowSignIn signs local profiles in at once. The game stays a trial (not bought): only a
// test's own call may set SimulateTrialMode to false, and ShowMarketplace buys nothing.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        // Ninguna ventana de la guia se queda abierta
        public static bool IsVisible { get { return false; } }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (PlayerIndex id = PlayerIndex.One; id <= PlayerIndex.Four && Gamer.SignedInGamers.Count < paneCount; id++)
            {
                if (Gamer.SignedInGamers[id] == null)
                    Gamer.SignedInGamers.Add(new SignedInGamer(id));
            }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            TaskCompletionSource<StorageDevice> selection = new TaskCompletionSource<StorageDevice>(state);
            selection.SetResult(new StorageDevice());
            callback(selection.Task);
            return selection.Task;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    public class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; protected set; }
    }

    public class SignedInGamerCollection : List<SignedInGamer>
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return Find(g => g.PlayerIndex == index); }
        }
    }

    public class SignedInGamer : Gamer
    {
        GamerProfile _profile;

        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPrivileges Privileges { get; private set; }

        public SignedInGamer(PlayerIndex index)
        {
            PlayerIndex = index;
            Gamertag = "Player " + ((int)index + 1);
            Privileges = new GamerPrivileges();
        }

        public GamerProfile GetProfile()
        {
            if (_profile == null)
            {
                Texture2D picture = new Texture2D(GamerServicesComponent._game.GraphicsDevice, 64, 64);
                Color[] blank = new Color[64 * 64];
                Array.Fill(blank, Color.Gray);
                picture.SetData(blank);
                _profile = new GamerProfile { GamerPicture = picture };
            }
            return _profile;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return true; } }
    }

    public class GamerProfile
    {
        public Texture2D GamerPicture { get; set; }
    }

    public class GamerServicesComponent : GameComponent
    {
        internal static Game _game;

        public GamerServicesComponent(Game game)
            : base(game)
        {
            _game = game;
        }
    }
}
