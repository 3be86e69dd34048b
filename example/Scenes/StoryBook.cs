/*
 * The story book (part 120 of StoryBook, under the mode's root) as its scripts read it: the camera
 * that StoryBookManager zooms, the page-curl book (BookPro, AutoFlip) opened at its index spread
 * (sheet 1; sheets 0..2 built, the manager adds the rest) whose OnFlip calls OnPageFlipped, the two
 * index pages (StoryBookIndexPage, five StoryBookIndexChapter each: icon, five page icons with
 * their ticks, Read and Play buttons, Play carrying RealmSelectButton), the continue and end texts,
 * StoryBookAudio's page clips, the back button (HubActivityUI, as the hub's rooms have), and the
 * realm-select canvas (StoryBookSelectRealmHandler with the Belle button, StoryBookSelectRealmButton
 * reading StoryBookData/Belle). The page prefabs: a
 * background (Image, and StoryBookCameraZoom on a Button: a tap zooms there and back), the text
 * ("StoryBookText") and the tap hint.
 * StoryBookEditor: the authoring scene of StoryBookSceneEditor (a book of two sheets, the same
 * prefabs and data); it loads 05_GlobalManagers itself.
 * The data file carries no art: its pages get blank backgrounds named by their text tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace ExampleHost.Scenes
{
    public static class StoryBook
    {
        public const string Name = "StoryBook";
        public const string Book = Name + "/BookCanvas/Book";
        public const string EditorScene = "StoryBookEditor";
        public const string Data = "StoryBookData/Belle";
        public const int ChaptersPerIndexPage = 5;
        public const int PagesPerChapter = 5;
        public const float PageX = 200f;

        public static void Register()
        {
            SceneRegistry.AddPart(Name, 120, () =>
            {
                Transform root = Host.Find(Name).transform;
                GameObject go = Build.Go("StoryBookManager", root, typeof(StoryBookManager), typeof(StoryBookAudio));
                StoryBookManager manager = go.GetComponent<StoryBookManager>();
                BookPro book = SetUp(manager, root, 3);
                Transform canvas = book.transform.parent;
                Build.Set(manager, "_AutoFlip", book.GetComponent<AutoFlip>());
                Build.Set(manager, "_ContinueText", Build.Ui("ContinueText", canvas, typeof(Text)));
                Build.Set(manager, "_EndText", Build.Ui("EndText", canvas, typeof(Text)));
                Build.Set(manager, "_ContinueLeftPageSprite", Resources.Load<Sprite>("StoryBook/ContinueLeftPage"));
                using (Host.AssetScope())
                {
                    Build.Set(manager, "_TapAnimPrefab", Build.Ui("TapAnim", null, typeof(Image)));
                }
                manager.StoryBookAudio = Audio(go);
                book.OnFlip.AddPersistentListener(manager, "OnPageFlipped");
                Build.Button(canvas, "BackButton", canvas.gameObject.AddComponent<HubActivityUI>(), "OnClickBack");

                GameObject select = Build.Ui("RealmSelectCanvas", root, typeof(Canvas), typeof(StoryBookSelectRealmHandler));
                StoryBookSelectRealmHandler handler = select.GetComponent<StoryBookSelectRealmHandler>();
                Build.Set(handler, "_Canvas", select);
                Build.Set(handler, "_StoryBookIndexPageLeft", IndexPage(book.Pages[0].Back, 0, book));
                Build.Set(handler, "_StoryBookIndexPageRight", IndexPage(book.Pages[1].Front, 1, book));
                GameObject belle = Build.Ui("BelleButton", select.transform, typeof(Image), typeof(Button), typeof(StoryBookSelectRealmButton));
                StoryBookSelectRealmButton button = belle.GetComponent<StoryBookSelectRealmButton>();
                Build.Set(button, "_RealmID", RealmID.Belle);
                Build.Set(button, "_StoryBookData", LoadData());
                Build.Set(button, "_StoryBookSelectRealmHandler", handler);
            });

            SceneRegistry.AddPart(EditorScene, 120, () =>
            {
                Transform root = Build.Go(EditorScene).transform;
                StoryBookSceneEditor editor = Build.Go("StoryBookSceneEditor", root, typeof(StoryBookSceneEditor)).GetComponent<StoryBookSceneEditor>();
                SetUp(editor, root, 2);
                Build.Set(editor, "_StoryBookData", LoadData());
            });
        }

        // The fields both book scripts share: the camera, the book and the page prefabs.
        static BookPro SetUp(Component script, Transform root, int sheets)
        {
            Camera camera = Build.Go("Camera", root, typeof(Camera)).GetComponent<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -10f);
            Build.Set(script, "_Camera", camera);
            Build.Set(script, "_CameraEaseCurve", AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));

            GameObject go = Build.Ui("Book", Build.Ui("BookCanvas", root, typeof(Canvas)).transform, typeof(BookPro), typeof(AutoFlip));
            ((RectTransform)go.transform).sizeDelta = new Vector2(4f * PageX, 500f);
            BookPro book = go.GetComponent<BookPro>();
            book.LeftPageTransform = (RectTransform)Page(go.transform, "LeftPage", -PageX).transform;
            book.RightPageTransform = (RectTransform)Page(go.transform, "RightPage", PageX).transform;
            for (int i = 0; i < sheets; i++)
            {
                book.Pages.Add(new Paper { Front = Page(go.transform, "Sheet" + i + "Front", PageX, typeof(Image)), Back = Page(go.transform, "Sheet" + i + "Back", -PageX, typeof(Image)) });
            }
            book.StartFlippingPaper = 1;
            Build.Set(book, "currentPaper", 1);
            Build.Set(script, "_Book", book);

            Build.Set(script, "_EmptyPageImage", Resources.Load<Sprite>("StoryBook/EmptyPage"));
            using (Host.AssetScope())
            {
                GameObject text = Build.Ui("StoryBookText", null, typeof(Text));
                text.GetComponent<Text>().color = Color.black;
                Build.Set(script, "_TextPrefab", text);
                Build.Set(script, "_RightPageImagePrefab", PicturePrefab("RightPageImage"));
                Build.Set(script, "_LeftPageImagePrefab", PicturePrefab("LeftPageImage"));
            }
            return book;
        }

        static GameObject Page(Transform book, string name, float x, params Type[] components)
        {
            GameObject page = Build.Ui(name, book, components);
            ((RectTransform)page.transform).anchoredPosition = new Vector2(x, 0f);
            return page;
        }

        static GameObject PicturePrefab(string name)
        {
            GameObject picture = Build.Ui(name, null, typeof(Image), typeof(Button), typeof(StoryBookCameraZoom));
            picture.GetComponent<Button>().onClick.AddPersistentListener(picture.GetComponent<StoryBookCameraZoom>(), "OnClick");
            return picture;
        }

        static StoryBookData LoadData()
        {
            StoryBookData data = Resources.Load<StoryBookData>(Data);
            foreach (StoryBookPageData page in data.Pages)
            {
                page.BackgroundImage = Resources.Load<Sprite>("StoryBook/Pages/" + page.TextTag);
            }
            return data;
        }

        static StoryBookIndexPage IndexPage(GameObject page, int number, BookPro book)
        {
            GameObject go = Build.Ui("IndexPage", page.transform, typeof(StoryBookIndexPage));
            StoryBookIndexChapter[] chapters = new StoryBookIndexChapter[ChaptersPerIndexPage];
            for (int i = 0; i < chapters.Length; i++)
            {
                Transform chapter = Build.Ui("Chapter" + (number * ChaptersPerIndexPage + i), go.transform, typeof(StoryBookIndexChapter)).transform;
                chapters[i] = chapter.GetComponent<StoryBookIndexChapter>();
                Build.Set(chapters[i], "_BookPro", book);
                chapters[i].Icon = Build.Ui("Icon", chapter, typeof(Image)).GetComponent<Image>();
                chapters[i].ProgressIcons = new List<Image>();
                for (int p = 0; p < PagesPerChapter; p++)
                {
                    GameObject icon = Build.Ui("Page" + p, chapter, typeof(Image));
                    Build.Ui("Tick", icon.transform, typeof(Image));
                    chapters[i].ProgressIcons.Add(icon.GetComponent<Image>());
                }
                chapters[i].ReadButton = Build.Button(chapter, "ReadButton");
                GameObject play = Build.Ui("PlayButton", chapter, typeof(Image), typeof(Button), typeof(RealmSelectButton));
                play.GetComponent<RealmSelectButton>().RealmID = RealmID.Belle;
                chapters[i].PlayButton = play.GetComponent<Button>();
            }
            StoryBookIndexPage index = go.GetComponent<StoryBookIndexPage>();
            Build.Set(index, "_Page", number);
            Build.Set(index, "_StoryBookIndexChapters", chapters);
            return index;
        }

        // The object's StoryBookAudio with its page-flip clips (the realm-select book's too).
        public static StoryBookAudio Audio(GameObject go)
        {
            StoryBookAudio audio = go.GetComponent<StoryBookAudio>();
            Build.Set(audio, "_PageFlipStartClips", new[] { Build.Clip("PageFlipStart1", 0.5f), Build.Clip("PageFlipStart2", 0.5f) });
            Build.Set(audio, "_PageFlipEndClips", new[] { Build.Clip("PageFlipEnd1", 0.5f), Build.Clip("PageFlipEnd2", 0.5f) });
            return audio;
        }
    }
}
