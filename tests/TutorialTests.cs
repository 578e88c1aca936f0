/*
 * Runs tutorials in the editor through the main menu's tutorial panel, reading progress from the
 * task label. OpenTutorial can swap in other tutorial files, so a tutorial recorded in a normal
 * project can be replayed like a built-in one.
 */
using System.IO;
using Data;
using Example;
using TMPro;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TutorialTests : EditorTest
    {
        /// <summary>
        /// Label text is the current task name followed by the progress percentage in brackets.
        /// </summary>
        static string Task => Find<TMP_Text>("TaskLabel").text;

        // the main menu's tutorial panel with the given tutorial files, its first card opened
        string OpenTutorial(params TextAsset[] files)
        {
            Load("MainMenuV3");
            // With no files given, the panel keeps its own list, and its first card is opened.
            if (files.Length > 0) Scenes.Set(Find<TutorialSelection>("TutorialsPanel"), "tutorialFiles", files);
            Do("click TutorialsTab");
            return Do("click TutorialCardButton");
        }

        [Fact]
        public void ChosenTutorialRunsItsTasksInTurnToTheEnd()
        {
            Assert.Contains("scene: TutorialEditorV2", OpenTutorial());
            // Four tasks move progress from 0 through 25 and 50 to Finished at 100 %. The remove
            // tool button is only interactable while its task is current, and after half a second
            // it is tinted away from white.
            Assert.Equal("ADD Voxel(0.0 %)", Task);
            Assert.Equal(HighlightedFace.BACKWARD, Grid.GetVoxelUnchecked(C).Value.highlightedFace);
            Assert.False(Interactable("RemoveToolButton"));
            Click(C);
            Assert.Equal("White", Mat(V(15, 15, 14)));
            Assert.Equal(HighlightedFace.NONE, Grid.GetVoxelUnchecked(C).Value.highlightedFace);
            Assert.Equal("Click Button RemoveTool(25.0 %)", Task);
            Assert.True(Interactable("RemoveToolButton"));
            Do("wait 0.5");
            Assert.NotEqual(Color.white, Find<Image>("RemoveToolButton").color); // highlighted
            Do("click RemoveToolButton", "wait 0.01");
            Assert.Equal(Color.white, Find<Image>("RemoveToolButton").color);
            Assert.False(Interactable("RemoveToolButton"));
            Assert.Equal("REMOVE Voxel(50.0 %)", Task);
            Click(V(15, 15, 14));
            Assert.Null(Mat(V(15, 15, 14)));
            // Undoing the removal completes the tutorial and brings the voxel back.
            Assert.Contains("log: Completed: First steps", Do("click UndoButton"));
            Assert.Equal("White", Mat(V(15, 15, 14)));
            Assert.Equal("Finished(100.0 %)", Task);
        }

        [Fact]
        public void RecordedTutorialRunsAgain()
        {
            NewProject();
            Click(C);
            Do("click RemoveToolButton");
            Click(V(15, 15, 14));
            // Stopping the recorder writes TutorialTest.json under the data path, and that file is
            // then loaded as a tutorial.
            Do("menu TutorialRecorder StopRecord");
            var recorded = new TextAsset(File.ReadAllText(Application.dataPath + "/TutorialTest.json"));

            Assert.Contains("scene: TutorialEditorV2", OpenTutorial(recorded));
            Click(C);
            Do("click RemoveToolButton");
            Assert.Equal(2, Count());
            // Repeating the recorded steps completes the replayed tutorial on the final click.
            Assert.Contains("log: Completed: Tutorial", Click(V(15, 15, 14)));
            Assert.Equal(1, Count());
        }
    }
}
