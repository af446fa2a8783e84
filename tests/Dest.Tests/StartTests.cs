/*
 * Runs the program's entry point end to end on a script file written into the harness's data
 * folder, capturing everything it prints to the console. It then checks the exit code, the exact
 * ordered printed lines, and the resulting house and 3D state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Dest.Tests
{
    /// <summary>
    /// The start as the README runs it.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void ReadmeSession_DrawsARectangleRoomAndGoesTo3D()
        {
            using (Harness harness = new Harness())
            {
                string session = Path.Combine(harness.DataFolder, "session.txt");
                File.WriteAllLines(session, new[]
                {
                    "# the README's example",
                    "fnSetDataBase " + harness.Catalogue,
                    "fnCreateOneRoomByType 1_0",
                    "fnGo3D",
                });
                // The real console is saved so the finally block restores it even if Main throws;
                // otherwise later output would keep going into this StringWriter.
                TextWriter console = Console.Out;
                StringWriter printed = new StringWriter();
                Console.SetOut(printed);
                int exitCode;
                try
                {
                    exitCode = Program.Main(new[] { harness.DataFolder, session });
                }
                finally
                {
                    Console.SetOut(console);
                }

                Assert.Equal(0, exitCode);
                // Trailing newlines are trimmed before splitting, and lines are compared in order,
                // so an added, missing or reordered message fails the test.
                Assert.Equal(new[]
                {
                    "_GetMemoryFromPad ",
                    "_GetTextureQualityFromPad ",
                    "_SetZuHeBtnShowOrHidden 0",
                    "_CurrentHouseLayoutGUID " + harness.House.gUID,
                    "_returnDownloadNum2D 0_0",
                    "_SetLoadingView 1",
                    "_returnDownloadNum3D 0_0",
                    "_ClickMapGoto3D ",
                    "_UndoRedoDisplayStatus {\"canUndo\":false,\"canRedo\":false}",
                    "_SetLoadingView 0",
                    "_finishLoad3D ",
                }, printed.ToString().TrimEnd('\n').Split('\n'));
                // The rectangle room must give exactly one room with four walls.
                Assert.Single(harness.House.RoomList);
                Assert.Equal(4, harness.House.WallList.Count);
                // The switch to 3D is checked both through the static flag and through the 3D
                // camera being active.
                Assert.True(ShareMethods.is3D);
                Assert.True(GlobalObject.camera3D.gameObject.activeInHierarchy);
            }
        }
    }
}
