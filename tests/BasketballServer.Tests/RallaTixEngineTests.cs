/*
 * Tests RallaTixEngine scene and project lookup, and the track-driven animation of RallaTixScene,
 * through the locator and board commands. Scene lookup is checked for one shared object per name,
 * the layer it was given, case of the name and unknown names. Project lookup is checked by file
 * name. On-air and off-air animation is checked through the scene director's position, which is
 * read by reflection. A second project file checks that a scene with two tracks of one name still
 * goes on air.
 */
using System;
using System.Collections;
using System.IO;
using SolvaNex;
using Xunit;

namespace BasketballServer.Tests
{
    // RallaTixEngine and RallaTixTrackEvent, through the commands that use them
    public class RallaTixEngineTests : OnSample
    {
        private static double directorPosition(RallaTixScene scene)
        {
            // Reads SceneDirector and its Position by reflection; if either property is renamed,
            // GetProperty returns null and this throws.
            object director = typeof(RallaTixScene).GetProperty("SceneDirector").GetValue(scene);
            return (double)director.GetType().GetProperty("Position").GetValue(director);
        }

        [Fact]
        public void One_scene_object_per_name_and_taking_a_scene_off_never_loads_it()
        {
            Xpr.LocatorOff();
            // Taking the locator off before it was ever on leaves it unloaded.
            Assert.Null(Scene("Locator"));

            Xpr.LocatorOn("LIVE", "", "", "", "");
            RallaTixScene scene = Scene("Locator");
            // A lookup with different letter case and a layer argument returns the same object,
            // and the scene stays on layer 4.
            Assert.Same(scene, Xpr.Engine.GetScene("LOCATOR", "test", 0, 4));
            Assert.Equal(4, scene.LayerIndex);
            Assert.Null(Xpr.Engine.GetScene("No Such Scene", "test"));
        }

        [Fact]
        public void A_loaded_project_is_found_by_its_file_name()
        {
            // The uppercased path still finds the project, so file-name matching ignores case.
            Assert.Equal(MineRia.Globals.ProjectFile, Xpr.Engine.GetProject(MineRia.Globals.ProjectFile.ToUpper()).FileName);
            Assert.Null(Xpr.Engine.GetProject(MineRia.Globals.ProjectFile + ".old"));
        }

        [Fact]
        public void A_scene_plays_the_ON_clip_of_its_SCENE_track_when_set_on_air()
        {
            Xpr.LocatorOn("LIVE", "", "", "", "");
            RallaTixScene scene = Scene("Locator");
            // On air, the ON clip reports position 0 and duration 30 while the director has moved
            // to 30, the end of the clip.
            Assert.Equal(0, scene.GetTrackAnimClip("^ON").Position);
            Assert.Equal(30, scene.GetTrackAnimClip("^ON").Duration);
            Assert.Equal(30, directorPosition(scene));

            // With AnimateOff true, taking the locator off plays on to 50 instead of cutting.
            MineRia.Globals.AnimateOff = true;
            Xpr.LocatorOff();
            Assert.Equal(50, directorPosition(scene));
        }

        [Fact]
        public void A_scene_with_two_tracks_of_one_name_goes_on_air()
        {
            Xpr.Close("test");
            // verify.xpf, next to the test binary, is the project whose scene has two tracks with
            // one name.
            MineRia.Globals.ProjectFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "verify.xpf");
            string strErr = string.Empty;
            Assert.True(Xpr.Open(INTF_VERSION, "test", ref strErr), strErr);

            Xpr.GenBoardOn(Kv("Scene", "Halftime Show"), "HALFTIME", "", "", Team("VIS"), Team("HOM"),
                new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList(), "");
            Assert.True(OnAir("Halftime Show"));
        }
    }
}
