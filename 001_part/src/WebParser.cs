/*
 * Scrapes a web page for image addresses and downloads those images as textures, running as Unity
 * coroutines so frames keep drawing. ParseLaunch cancels any running pass and starts Parse, which
 * clears old results, derives the site host into baseSiteUri, fetches the HTML and has
 * ParseByAgility fill imagesUris. Parse then normalises each address with ValidateUri, which
 * depends on baseSiteUri being set first, and downloads them one at a time, keeping large enough
 * images in images with matching addresses in imagesUrisLoaded. A wait window shows progress, and
 * the shared flag General.onStopLoadImagesFromWeb lets the download loop be cancelled between
 * images.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using HtmlAgilityPack;
using System.IO;

public class WebParser : MonoBehaviour
{
    public Links links;
    [HideInInspector]
    public List<string> imagesUris = new List<string>();
    [HideInInspector]
    public List<string> imagesUrisLoaded = new List<string>();
    [HideInInspector]
    public List<Texture2D> images = new List<Texture2D>();
    [HideInInspector]
    public List<Texture2D> imagesSelected = new List<Texture2D>();
    public List<string> imageExtensions = new List<string>() { ".jpg", ".jpeg", ".png", ".gif" };
    [HideInInspector]
    string baseSiteUri = string.Empty;

    public void ParseLaunch(string _targetPageUri)
    {
        // Stopping every coroutine first keeps a new pass from interleaving with an earlier one
        // that writes to the same lists.
        StopAllCoroutines();
        StartCoroutine(Parse(_targetPageUri));
    }

    IEnumerator Parse(string _targetPageUri)
    {
        // An empty address ends the coroutine before the wait window opens or old results are
        // cleared.
        if (_targetPageUri == string.Empty)
            yield break;

        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт поиск картинок на странице"), true, WaitReason.LoadImagesFromWeb);
        // Two end-of-frame waits let the wait window render before the heavier work below.
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        // Textures from the previous pass are destroyed before the lists are cleared, so their
        // memory is released and not just dropped from the list.
        foreach (Texture2D temp in images)
        {
            if (temp != null)
                Destroy(temp);
        }
        imagesUris.Clear();
        imagesUrisLoaded.Clear();
        images.Clear();
        imagesSelected.Clear();
        baseSiteUri = string.Empty;



        string scheme = _targetPageUri.StartsWith("https://") ? "https://" : "http://";
        _targetPageUri = _targetPageUri.Replace("http://", string.Empty).Replace("https://", string.Empty);
        int index = _targetPageUri.IndexOf("/", 0);
        if (index != -1)
            baseSiteUri = _targetPageUri.Substring(0, index);
        else
            baseSiteUri = _targetPageUri;

        print(baseSiteUri);

        _targetPageUri = scheme + _targetPageUri;
        WWW wwwHtml = new WWW(_targetPageUri);
        yield return wwwHtml;
        if (wwwHtml.error == null || wwwHtml.error == string.Empty)
        {
            string htmlText = wwwHtml.text;
            // Waiting on the nested coroutine ensures imagesUris is complete before the loops
            // below read it.
            yield return StartCoroutine(ParseByAgility(htmlText));

            for (int e = 0; e < imagesUris.Count; e++)
            {
                imagesUris[e] = ValidateUri(imagesUris[e]);
            }
            for (int e = 0; e < imagesUris.Count; e++)
            {
                // Spaces are encoded after validation, so "a b.png" becomes "a%20b.png".
                imagesUris[e] = imagesUris[e].Replace(" ", "%20");
            }

            int i = 0;
            foreach (string item in imagesUris)
            {              
                // The flag is checked before each download and reset here so the next pass does
                // not start already cancelled.
                if (General.onStopLoadImagesFromWeb == true)
                {
                    links.guiManager.CloseWaitWindow();
                    General.onStopLoadImagesFromWeb = false;
                    yield break;
                }

                links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка картинок со страницы") + "\n" + (i + 1) + " " + Translator.GetString("из") + " " + imagesUris.Count, true, WaitReason.LoadImagesFromWeb);
                yield return new WaitForSeconds(0.05f);

                WWW wwwImage = new WWW(item);
                yield return wwwImage;
                if (wwwImage.error == null || wwwImage.error == string.Empty)
                {
                    Texture2D temp = new Texture2D(8, 8, TextureFormat.RGB24, false);
                    temp.LoadImage(wwwImage.bytes);

                    // Images with either side of 30 pixels or less are dropped, and of the rest
                    // only those with a side over 100 are kept: 80x120 is kept, 80x90 is not.
                    if (temp.width > 30 && temp.height > 30)
                    {
                        if (temp.width > 100 || temp.height > 100)
                        {
                            // The trimmed texture replaces temp, and both lists are added to
                            // together so imagesUrisLoaded stays index-aligned with images.
                            temp = Tools.TrimTexture(temp, true);

                            images.Add(temp);
                            imagesUrisLoaded.Add(item);
                        }
                    }
                }
                else
                {
                    print("WWW Image Error for " + item + " : " + wwwImage.error);
                }
                i++;
            }
        }
        else
        {
            print("WWW HTML Error: " + wwwHtml.error);
        }

        print("Parsing finish");

        links.guiManager.CloseWaitWindow();
    }

    /// <summary>
    /// Collects src and data-original of every img, then href of each a that contains an image
    /// extension, in document order and without removing duplicates. The counter i runs across both
    /// loops, so every tenth node yields two frames to keep large pages from stalling.
    /// </summary>
    IEnumerator ParseByAgility(string _htmlText)
    {
        yield return new WaitForEndOfFrame();

        HtmlDocument htmlDoc = new HtmlDocument();
        htmlDoc.OptionAutoCloseOnEnd = true;
        htmlDoc.OptionFixNestedTags = true;
        htmlDoc.OptionWriteEmptyNodes = true;

        htmlDoc.LoadHtml(_htmlText);

        int i = 0;
        if (htmlDoc.DocumentNode != null)
        {
            HtmlNodeCollection imgNodes = htmlDoc.DocumentNode.SelectNodes("//img");
            if (imgNodes != null)
            {
                foreach (HtmlNode link in imgNodes)
                {
                    if (i % 10 == 0)
                    {
                        for (int e = 0; e < 2; e++)
                        {
                            yield return new WaitForEndOfFrame();
                        }
                    }


                    HtmlAttribute att = link.Attributes["src"];
                    if (att != null)
                    {
                        imagesUris.Add(att.Value);
                    }
                    att = link.Attributes["data-original"];
                    if (att != null)
                    {
                        imagesUris.Add(att.Value);
                    }
                    i++;
                }
            }

            HtmlNodeCollection aNodes = htmlDoc.DocumentNode.SelectNodes("//a");
            if (aNodes != null)
            {
                foreach (HtmlNode link in aNodes)
                {
                    if (i % 10 == 0)
                    {
                        for (int e = 0; e < 2; e++)
                        {
                            yield return new WaitForEndOfFrame();
                        }
                    }

                    HtmlAttribute att = link.Attributes["href"];
                    if (att != null)
                    {
                        foreach (string item in imageExtensions)
                        {
                            // Contains rather than a suffix test, so "photo.jpg?size=2" matches;
                            // the break adds a link once even if several extensions match.
                            if (att.Value.Contains(item))
                            {
                                imagesUris.Add(att.Value);
                                break;
                            }
                        }
                    }
                    i++;
                }
            }
        }



    }

    string ValidateUri(string _imageUri)
    {
        if (_imageUri.StartsWith("//"))
            _imageUri = "http:" + _imageUri;
        if (_imageUri.StartsWith("https:"))
            return _imageUri;
        if (_imageUri.StartsWith("http:") == false && _imageUri.StartsWith("www") == false && _imageUri.Contains(baseSiteUri) == false)
        {
            while (_imageUri.StartsWith("/") || _imageUri.StartsWith("\\"))
            {
                _imageUri = _imageUri.Remove(0, 1);
            }
            _imageUri = (new System.UriBuilder("http", baseSiteUri) { Path = _imageUri }).Uri.AbsoluteUri;

        }
        _imageUri = "http://" + _imageUri.Replace("http://", string.Empty);
        return _imageUri;
    }
}
