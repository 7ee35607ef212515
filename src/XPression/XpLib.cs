/*
 * Declares the COM interfaces and enums through which managed code drives a scene server. A scene
 * finds its objects and animation controllers by name or index and goes online or offline on a
 * frame buffer layer. It also gives out a director whose play, stop and position calls run the
 * timeline. Each type is matched to the server's type by its Guid, and each member is reached by
 * its DispId, so these numbers must not change.
 */
namespace XPression
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("CA823AF9-A276-4875-B3E1-655B5076D5DB"), TypeIdentifier, ComImport]
    public interface IxpScene
    {
        /// <summary>
        /// The object comes back through the out parameter while the bool result reports the
        /// outcome, so callers should check the result before using the object.
        /// </summary>
        [DispId(201)]
        bool GetObjectByName([In, MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpBaseObject BaseObject);
        /// <summary>
        /// Only FrameBufferIndex is required; a C# call that omits the rest sends LayerIndex 0,
        /// DirectorPosition -1 and no transition.
        /// </summary>
        [DispId(203)]
        bool SetOnline([In] int FrameBufferIndex, [In, Optional, DefaultParameterValue(0)] int LayerIndex, [In, Optional, DefaultParameterValue(-1)] int DirectorPosition, [In, Optional, MarshalAs(UnmanagedType.Interface)] xpTransition Transition);

        string Name { [DispId(204)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(204)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(205)]
        bool ObjectExistsByName([In, MarshalAs(UnmanagedType.BStr)] string Name);

        xpSceneDirector SceneDirector { [DispId(206)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        int AnimControllerCount { [DispId(202)] get; }

        [DispId(209)]
        bool GetAnimController([In] int Index, [MarshalAs(UnmanagedType.Interface)] out xpAnimController Controller);

        [DispId(210)]
        bool GetAnimControllerByName([In, MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpAnimController Controller);

        [DispId(226)]
        bool SetOffline([In, Optional, MarshalAs(UnmanagedType.Interface)] xpTransition Transition);

        bool IsOnline { [DispId(227)] get; }

        double Alpha { [DispId(229)] get; [DispId(229)] [param: In] set; }

        /// <summary>
        /// Offset defaults to 0 and WaitFor to false, so a two-argument call does not ask the
        /// server to wait.
        /// </summary>
        [DispId(231)]
        bool FadeTo([In] double ToAlpha, [In] int Duration, [In] int Offset = 0, [In] bool WaitFor = false);

        int ObjectCount { [DispId(238)] get; }

        [DispId(241)]
        bool GetObject([In] int Index, [MarshalAs(UnmanagedType.Interface)] out xpBaseObject BaseObject);

        int DefaultFramebufferID { [DispId(244)] get; [DispId(244)] [param: In] set; }

        int DefaultFramebufferLayer { [DispId(245)] get; [DispId(245)] [param: In] set; }

        [DispId(251)]
        bool AnimControllerExistsByName([In, MarshalAs(UnmanagedType.BStr)] string Name);
    }

    [Guid("8440BD00-52D2-4F40-9D0E-12C8974679BF"), TypeIdentifier, ComImport]
    public interface IxpSceneDirector
    {
        /// <summary>
        /// With both defaults, a bare Play() sends WaitFor false and TimeOut -1.
        /// </summary>
        [DispId(201)]
        bool Play([In] bool WaitFor = false, [In] int TimeOut = -1);
        [DispId(202)]
        void Stop();

        double Position { [DispId(204)] get; [DispId(204)] [param: In] set; }

        [DispId(209)]
        bool PlayRange([In] double RangeStart, [In] double RangeEnd, [In] bool WaitFor = false);

        int TrackCount { [DispId(214)] get; }

        [DispId(215)]
        bool GetTrack([In] int Index, [MarshalAs(UnmanagedType.Interface)] out xpSceneDirectorTrack Track);
    }

    /// <summary>
    /// Extends both the textured and base object interfaces. Its FadeTo has DispId 245 while the
    /// scene's has 231, so each interface keeps its own numbering.
    /// </summary>
    [Guid("A64CFD48-EC26-4C6F-8D7C-78F2B9F211C0"), TypeIdentifier, ComImport]
    public interface IxpTextObject : IxpTexturedObject, IxpBaseObject
    {
        [DispId(245)]
        bool FadeTo([In] double ToAlpha, [In] int Duration, [In] int Offset = 0, [In] bool WaitFor = false);

        string Text { [DispId(401)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(401)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        xpFont CurrentFont { [DispId(415)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(415)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
    }

    /// <summary>
    /// The TypeIdentifier scope and name tie this enum to the server's type, so the numeric values
    /// must match the server's.
    /// </summary>
    [Guid("8C33A681-8E5D-452F-8C06-25D15D75E94C"), TypeIdentifier("46a641d5-79f0-44b1-a244-a2f7a92f26a1", "XPression.PlayDirection")]
    public enum PlayDirection
    {
        pd_Forward = 0, pd_Backward = 1
    }

    [TypeIdentifier("46a641d5-79f0-44b1-a244-a2f7a92f26a1", "XPression.SceneDirectorClipType"), Guid("3C2A213C-E3AD-4C9E-8A0F-78765727DA7B")]
    public enum SceneDirectorClipType
    {
        /// <summary>
        /// ct_None is 0 though listed last, so it is the value of an uninitialised field of this
        /// type.
        /// </summary>
        ct_AnimController = 1, ct_Material = 2, ct_Audio = 3, ct_Event = 4, ct_AudioMaterial = 5, ct_None = 0
    }
}
