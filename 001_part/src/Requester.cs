/*
 * Runs every web request the app makes to its store back end and turns each reply into state on
 * other components reached through links: store contacts, user location and currency, the minimum
 * order cost, the start collection, brand, collection and tile lists, collection images, orders
 * and design-project uploads. Each public coroutine builds a WWWForm whose "reason" field names
 * the request, then yields on SendRequest. SendRequest posts it to settingsManager.storeScriptUri,
 * stores the raw text in the shared response field and parses the replies whose reason it knows.
 * The caller then reads response, or the accept flags, right after its yield. Catalog loads open a
 * wait window first and close it only once parser.finishParsing is set.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Requester : MonoBehaviour
{
    /// <summary>
    /// Reference hub to the other components (settingsManager, parser, guiManager, social,
    /// budgeter, layouter); every method here reads or writes through it, so it must be assigned
    /// before any coroutine starts.
    /// </summary>
    public Links links;
    /// <summary>
    /// Raw text of the last finished request, or "Error:\r\n" plus the transport error. Callers
    /// must read it right after their own SendRequest yield, because the next request to finish
    /// overwrites it.
    /// </summary>
    public string response = String.Empty;
    /// <summary>
    /// Stays true until a createOrder reply or failure sets it; CreateOrder tests it after its
    /// request to choose between sharing the project by mail and showing the post-order info
    /// window.
    /// </summary>
    public bool orderAccepted = true;
    /// <summary>
    /// Server text after the "неудача;" prefix is removed, or the full "Error" string when the
    /// request never arrived; it is set only when an order fails.
    /// </summary>
    public string orderServerAnswer = String.Empty;
    /// <summary>
    /// Same pattern as orderAccepted, but for the "uploadProgect" reason; a success reply with an
    /// unexpected part count still counts as accepted.
    /// </summary>
    public bool uploadDesignProjectAccepted = true;
    public string uploadDesignProjectServerAnswer = String.Empty;
    public List<CheckSumForDesignProject> checkSumsForDesignProjects = new List<CheckSumForDesignProject>();

    /// <summary>
    /// One shared coroutine for every request to the store script. The result is left in the
    /// response field, and callers read it after yielding. A transport failure stores a string
    /// beginning with "Error", which the callers test with StartsWith; an order or an upload that
    /// fails so is not accepted.
    /// </summary>
    public IEnumerator SendRequest(WWWForm _form, string _reason)
    {
        print("Вызов метода, посылающего запрос, с reason: " + _reason);
        // The script URI is read on each call, so a change to settingsManager.storeScriptUri takes
        // effect on the next request.
        string storeScriptUri = String.Empty;
        storeScriptUri = links.settingsManager.storeScriptUri;
        WWW www = new WWW(storeScriptUri, _form);
        yield return www;

        // Unity's WWW reports success as a null or empty error, so both count as a good reply.
        if (www.error == null || www.error == String.Empty)
        {
            response = www.text;

            if (_reason == "getStoreContacts")
            {
                string serverAnswer = response.Trim();
                // Contacts arrive as four ';'-separated fields, e.g. "m1;p1;m2;h1" gives support
                // mail m1, phone p1, store mail m2 and schedule h1. Empty entries are dropped
                // before counting.
                string[] parts = serverAnswer.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                // Any other field count leaves the old contact values and contactsDisabled as they
                // were.
                if (parts.Length == 4)
                {
                    links.settingsManager.supportMail = parts[0];
                    links.settingsManager.storePhone = parts[1];
                    links.settingsManager.storeMail = parts[2];
                    links.settingsManager.storeShedule = parts[3];
                    links.settingsManager.contactsDisabled = false;
                }
            }

            if (_reason == "getUserLocation")
            {
                string serverAnswer = response.Trim();
                string[] parts = serverAnswer.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                // Expected reply "location;currency". The currency only switches the money unit
                // outside the online demo, and only for the two known strings; any other value
                // keeps the current unit.
                if (parts.Length == 2)
                {
                    links.settingsManager.userLocation = parts[0];

                    if (!links.settingsManager.isOnlineDemoVersion)
                    {
                        if (parts[1] == "руб")
                        {
                            links.settingsManager.SetUnitMoney(MoneyUnits.Rub);
                        }
                        else if (parts[1] == "грн")
                        {
                            links.settingsManager.SetUnitMoney(MoneyUnits.Uah);
                        }
                    }
                }
            }

            if (_reason == "createOrder")
            {
                if (response.Contains("успех"))
                {
                    // A reply such as "успех;1234" gives order index "1234". Any reply that
                    // contains the success marker anywhere takes this branch.
                    links.parser.orderIndex = response.Replace("успех;", String.Empty).Trim();
                    orderAccepted = true;
                }
                else
                {
                    // A reply without the success marker counts as a failure; the text left after
                    // the "неудача;" prefix is removed becomes the message shown to the user.
                    orderServerAnswer = response.Replace("неудача;", String.Empty).Trim();
                    orderAccepted = false;
                }
            }

            // This reason takes no notice of the reply and marks the order accepted with an empty
            // index.
            if (_reason == "createOrder_quavirix")
            {
                links.parser.orderIndex = String.Empty;
                orderAccepted = true;
            }

            if (_reason == "uploadProgect")
            {
                if (response.Contains("успех"))
                {
                    string serverAnswer = response.Replace("успех;", String.Empty).Trim();
                    // After the success prefix is removed, three fields mean index;relative
                    // project path;relative thumbnail path, and two fields mean absolute project
                    // URI;absolute thumbnail URI.
                    string[] parts = serverAnswer.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                    if (parts.Length == 3)
                    {
                        links.social.createdProjectIndex = parts[0].Trim();
                        links.social.createdProjectUri = parts[1].Trim();
                        links.social.firstPageThumbUri = parts[2].Trim();

                        // Example: domain D, index "17" and path "/p/" give D + "/p/#project17";
                        // the thumbnail is D + its relative path.
                        links.social.createdProjectUri_full = links.settingsManager.storeDomain + links.social.createdProjectUri + "#project" + links.social.createdProjectIndex;
                        links.social.firstPageThumbUri_full = links.settingsManager.storeDomain + links.social.firstPageThumbUri;
                    }
                    else if (parts.Length == 2)
                    {
                        // In the two-field form there is no project index, so the URIs are used
                        // exactly as sent.
                        links.social.createdProjectIndex = String.Empty;
                        links.social.createdProjectUri = parts[0].Trim();
                        links.social.firstPageThumbUri = parts[1].Trim();

                        links.social.createdProjectUri_full = links.social.createdProjectUri;
                        links.social.firstPageThumbUri_full = links.social.firstPageThumbUri;
                    }

                    uploadDesignProjectAccepted = true;
                }
                else
                {
                    uploadDesignProjectServerAnswer = response.Replace("неудача;", String.Empty).Trim();
                    uploadDesignProjectAccepted = false;
                }
            }

            if (_reason == "saveFullProject")
            {
                // A non-empty reply is taken as the full URI of the saved project and opened right
                // away.
                if (response != String.Empty)
                {
                    links.social.createdProjectUri = response.Trim();
                    links.social.createdProjectUri_full = links.social.createdProjectUri;

                    // In the Windows editor the URL opens directly; in other builds a page-side
                    // OpenURL function is called with the URI, an empty string, a translated
                    // prompt and a button label.
                    if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        Application.OpenURL(links.social.createdProjectUri_full);
                    }
                    else
                    {
                        Application.ExternalCall("OpenURL", links.social.createdProjectUri_full, string.Empty, Translator.GetString("Переход к дизайн-проекту"), Translator.GetString("Перейти"));
                    }
                }
            }
        }
        else
        {
            // Every caller that checks for failure uses StartsWith("Error"), so this prefix must
            // stay.
            response = "Error:\r\n" + www.error;

            // A request that never reached the store is neither an accepted order nor an upload.
            if (_reason == "createOrder")
            {
                orderServerAnswer = response;
                orderAccepted = false;
            }

            if (_reason == "uploadProgect")
            {
                uploadDesignProjectServerAnswer = response;
                uploadDesignProjectAccepted = false;
            }
        }

        // The log always runs, on success and on failure, and shows the final response.
        print("Отправка запроса завершена. dataPath: " + Application.dataPath + " | script: " + storeScriptUri + " | reason: " + _reason + "\r\nresponse: " + response);
    }

    /// <summary>
    /// Downloads a text list of permitted locations and sets parser.isAllowedDomain if any listed
    /// token is a substring of Application.dataPath, or if running in the Windows editor. If the
    /// flag ends false, the cracked-build window opens.
    /// </summary>
    public IEnumerator LoadAllowedDomains()
    {
        print("LoadAllowedDomains: " + Application.dataPath);
        string uri = "http://prinevel.example/uploads/program_online/allowed_domains.txt";
        WWW www = new WWW(uri);
        yield return www;

        if (www.error == null || www.error == String.Empty)
        {
            // Reset only once the download has succeeded; on a transport error the flag keeps its
            // earlier value and the test below uses that value.
            links.parser.isAllowedDomain = false;
            string[] lines = www.text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                // Each line is split on ": " and every piece is tested, so both a label and a
                // value on a line such as "a: b" count as candidate tokens.
                string[] parts = line.Replace("\r\n", "\n").Split(new string[] { ": " }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string part in parts)
                {
                    if (Application.dataPath.Contains(part.Trim()) || Application.platform == RuntimePlatform.WindowsEditor || Application.dataPath.Contains("D:/Work/Builds/Prinevel_Temp/Prinevel_Online"))
                    {
                        links.parser.isAllowedDomain = true;
                    }
                }
            }
        }
        else
        {
            print("Error:\r\n" + www.error);
        }

        if (!links.parser.isAllowedDomain)
        {
            links.guiManager.OpenCloseCrackedWindow(true);
        }
    }

    /// <summary>
    /// Asks for the contacts of the store named by settingsManager.quavirixStore; SendRequest
    /// parses the four-field reply.
    /// </summary>
    public IEnumerator GetStoreContacts()
    {
        WWWForm form = new WWWForm();
        form.AddField("reason", "getStoreContacts");
        form.AddField("storeName", links.settingsManager.quavirixStore);
        yield return StartCoroutine(SendRequest(form, "getStoreContacts"));
    }

    public IEnumerator GetUserLocation()
    {
        WWWForm form = new WWWForm();
        form.AddField("reason", "getUserLocation");
        yield return StartCoroutine(SendRequest(form, "getUserLocation"));
    }

    public IEnumerator GetMinimumCostOrder()
    {
        WWWForm form = new WWWForm();
        form.AddField("reason", "getMinimumCostOrder");
        yield return StartCoroutine(SendRequest(form, "getMinimumCostOrder"));

        // Reset before parsing so that a transport error or a non-integer reply both leave 0.
        links.settingsManager.minimumCostOrder = 0;

        if (!response.StartsWith("Error"))
        {
            // Convert.ToInt32 allows surrounding whitespace, so "1500\n" gives 1500, while
            // "1500.5" throws and falls back to 0.
            try { links.settingsManager.minimumCostOrder = Convert.ToInt32(response); }
            catch { links.settingsManager.minimumCostOrder = 0; }
        }
    }

    public IEnumerator GetStartCollection()
    {
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток.\nОпределение стартовой коллекции"));

        // Waits three frames before the request, which gives the wait window opened above a chance
        // to draw.
        for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

        links.parser.parseCollections.Clear();
        WWWForm form = new WWWForm();
        form.AddField("reason", "getStartCollection");
        yield return StartCoroutine(SendRequest(form, "getStartCollection"));

        if (!response.StartsWith("Error"))
        {
            string[] parts = response.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            // The reply must be exactly "brand;collection"; any other shape leaves the previous
            // start brand and collection.
            if (parts.Length == 2)
            {
                links.parser.startBrand = parts[0];
                links.parser.startCollection = parts[1];
            }
        }

    }

    public IEnumerator GetListOfBrands()
    {
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток.\nПолучение списка производителей"));

        for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

        links.parser.parseCollections.Clear();
        WWWForm form = new WWWForm();
        form.AddField("reason", "getListOfBrands");
        yield return StartCoroutine(SendRequest(form, "getListOfBrands"));

        links.parser.brands.Clear();

        if (!response.StartsWith("Error"))
        {
            // Escaped separators are protected with the \g placeholder before splitting and
            // restored afterwards, e.g. "A\;B;C" gives the brands "A;B" and "C".
            response = response.Replace(@"\;", @"\g");
            string[] parts = response.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            for (int j = 0; j < parts.Length; j++)
            {
                parts[j] = parts[j].Replace(@"\g", ";").Trim();
            }

            foreach (string part in parts)
            {
                Brand createdBrand = new Brand();
                createdBrand.brandLogo = null;
                createdBrand.brandName = part;
                links.parser.brands.Add(createdBrand);
            }
        }

        if (links.settingsManager.isOnlineDemoVersion && Translator.language == Language.En)
        {
            // КОСТЫЛЬ (Ядро Online в английском показывает коллекции на русском. Оставляем только те коллекций, названия которых полностью на английском, чтобы не "поплыл" интерфейс)
            for (int j = 0; j < links.parser.brands.Count; j++)
            {
                Brand brand = links.parser.brands[j];

                // The loop steps j back after each RemoveAt so that the entry shifted into slot j
                // is still checked.
                if (Parser.alphabet_rus.IndexOf(brand.brandName[0]) != -1)
                {
                    links.parser.brands.RemoveAt(j);
                    j--;
                }
            }
        }

        // Sorting runs after the filter and also on an error, when the list is empty.
        links.parser.brands = links.parser.SortBrands_CyrillicPriority(links.parser.brands);

        // The window stays open unless parsing has finished, leaving a later step of a multi-step
        // load to close it.
        if (links.parser.finishParsing) links.guiManager.CloseWaitWindow();
    }

    public IEnumerator GetListOfCollectionsInBrand(string _brandName)
    {
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток.\nПолучение списка коллекций для производителя") + " «" + _brandName + "»");

        for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

        links.parser.parseCollections.Clear();
        WWWForm form = new WWWForm();
        form.AddField("reason", "getListOfCollectionsInBrand");
        form.AddField("brand", _brandName);
        yield return StartCoroutine(SendRequest(form, "getListOfCollectionsInBrand"));

        // The brand must already exist in parser.brands, so GetListOfBrands has to run first; its
        // collection list is cleared even if the request fails.
        Brand foundedBrand = links.parser.GetBrandByName(_brandName, links.parser.brands);
        foundedBrand.collections.Clear();

        if (!response.StartsWith("Error"))
        {
            response = response.Replace(@"\;", @"\g");
            string[] parts = response.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            for (int j = 0; j < parts.Length; j++)
            {
                parts[j] = parts[j].Replace(@"\g", ";").Trim();
            }

            for (int j = 0; j < parts.Length; j++)
            {
                string part = parts[j].Trim();

                Collection createdCollection = new Collection();
                // The index is the collection's position in its brand at creation: "0", "1", "2"
                // and so on in reply order.
                createdCollection.collectionIndex = foundedBrand.collections.Count.ToString();
                createdCollection.collectionName = part;
                createdCollection.brandName = _brandName;
                foundedBrand.collections.Add(createdCollection);
            }
        }

        if (links.settingsManager.isOnlineDemoVersion && Translator.language == Language.En)
        {
            // КОСТЫЛЬ (Ядро Online в английском показывает коллекции на русском. Оставляем только те коллекций, названия которых полностью на английском, чтобы не "поплыл" интерфейс)
            for (int j = 0; j < foundedBrand.collections.Count; j++)
            {
                Collection collection = foundedBrand.collections[j];

                if (Parser.alphabet_rus.IndexOf(collection.collectionName[0]) != -1)
                {
                    foundedBrand.collections.RemoveAt(j);
                    j--;
                }
            }
        }

        if (links.parser.finishParsing) links.guiManager.CloseWaitWindow();
    }

    public IEnumerator GetListOfTilesInCollection(string _brandName, string _collectionName)
    {
        links.guiManager.OpenWaitWindow(Translator.GetString("Коллекция") + " «" + _brandName + " - " + _collectionName + "» " + Translator.GetString("загружается") + "\n" + Translator.GetString("получение списка плиток"));

        for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

        links.parser.parseCollections.Clear();
        WWWForm form = new WWWForm();
        form.AddField("reason", "getListOfTilesInCollection");
        form.AddField("brand", _brandName);
        form.AddField("collection", _collectionName);

        if (links.settingsManager.isTorrizaVersion)
        {
            form.AddField("pricesVersion", links.settingsManager.pricesVersion);
        }

        if (links.settingsManager.isQuavirixVersion)
        {
            form.AddField("store", links.settingsManager.quavirixStore);
        }

        yield return StartCoroutine(SendRequest(form, "getListOfTilesInCollection"));

        // The collection must already be in this brand's list from GetListOfCollectionsInBrand; it
        // is matched on both brand and collection name.
        Brand foundedBrand = links.parser.GetBrandByName(_brandName, links.parser.brands);

        Collection foundedCollection = null;

        foreach (Collection collection in foundedBrand.collections)
        {
            if (collection.brandName == _brandName && collection.collectionName == _collectionName)
            {
                foundedCollection = collection;
                break;
            }
        }

        foundedCollection.tics.Clear();

        if (!response.StartsWith("Error"))
        {
            // One tile per line. Fields by position: 0 name, 1 height, 2 width, 3 type, 4 price or
            // "None", 5 units, 6 image URI, 7 article, 8 ID, and in the quavirix version also 9
            // stock left and 10 area per box.
            string[] parts = response.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            for (int j = 0; j < parts.Length; j++)
            {
                string s1 = parts[j].Replace(@"\;", @"\g");
                // StringSplitOptions.None keeps empty fields, so each value stays at its fixed
                // position even when an earlier field is blank.
                string[] subparts = s1.Trim().Split(new string[] { ";" }, StringSplitOptions.None);

                for (int k = 0; k < subparts.Length; k++)
                {
                    subparts[k] = subparts[k].Replace(@"\g", ";").Trim();
                }

                TileInCollection createdTic = new TileInCollection();
                createdTic.ticCollectionIndex = foundedCollection.collectionIndex;
                createdTic.ticCollectionName = foundedCollection.collectionName;
                createdTic.ticBrandName = foundedCollection.brandName;
                createdTic.ticName = subparts[0];
                createdTic.ticTexture_horizontal = null;
                createdTic.ticTexture_vertical = null;

                // The type text is matched without regard to case against the known Russian
                // labels; wall types map to Face, floor and porcelain types to Floor, borders and
                // pencils to Border, and decor to Decor.
                string tileType = subparts[3];

                if (tileType.Equals("настенная плитка", StringComparison.OrdinalIgnoreCase) || tileType.Equals("настенная", StringComparison.OrdinalIgnoreCase))
                {
                    createdTic.ticType = TicType.Face;
                }
                else if (tileType.Equals("декор", StringComparison.OrdinalIgnoreCase))
                {
                    createdTic.ticType = TicType.Decor;
                }
                else if (tileType.Equals("бордюр", StringComparison.OrdinalIgnoreCase) || tileType.Equals("карандаш", StringComparison.OrdinalIgnoreCase) || tileType.Equals("угловой бордюр", StringComparison.OrdinalIgnoreCase))
                {
                    createdTic.ticType = TicType.Border;
                }
                else if (tileType.Equals("напольная плитка", StringComparison.OrdinalIgnoreCase) || tileType.Equals("напольная", StringComparison.OrdinalIgnoreCase) || tileType.Equals("керамогранит", StringComparison.OrdinalIgnoreCase))
                {
                    createdTic.ticType = TicType.Floor;
                }
                else if (tileType.Equals("неизвестно", StringComparison.OrdinalIgnoreCase))
                {
                    // "неизвестно" maps to Border, and any label not listed maps to Decor.
                    createdTic.ticType = TicType.Border;
                }
                else
                {
                    createdTic.ticType = TicType.Decor;
                }

                createdTic.ticType_russianName = links.parser.GetTicTypeRussianName(createdTic.ticType);

                float height = 0.0f;
                float width = 0.0f;

                try
                {
                    // Both '.' and ',' are replaced with Tools.floatSeparator before
                    // Convert.ToSingle, so "0.25" and "0,25" both parse as 0.25.
                    height = Convert.ToSingle(subparts[1].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
                    width = Convert.ToSingle(subparts[2].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
                }
                catch
                {
                    // If either dimension fails to parse, both fall back to 0.3.
                    height = 0.3f;
                    width = 0.3f;
                }

                // X is the width and Y the height, both multiplied by parser.sizeScale; e.g.
                // height 0.25, width 0.4 and scale 100 give (40, 25).
                createdTic.ticSize = new Vector2(width * links.parser.sizeScale, height * links.parser.sizeScale);

                // "None" means no price and stores 0. Any other value is parsed with the same
                // separator handling, without a fallback.
                if (subparts[4] == "None")
                {
                    createdTic.ticPrice = 0.0f;
                }
                else
                {
                    createdTic.ticPrice = Convert.ToSingle(subparts[4].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
                }

                if (subparts[5] != String.Empty)
                {
                    // Units are kept only if they match the pcs or sqm string exactly; otherwise,
                    // and when the field is empty, Face and Floor get sqm and Decor and Border get
                    // pcs.
                    if (String.Equals(subparts[5], UnitsManager.GetUnitStringByEnum(Units.pcs)) || String.Equals(subparts[5], UnitsManager.GetUnitStringByEnum(Units.sqm)))
                    {
                        createdTic.ticUnits = subparts[5];
                    }
                    else
                    {
                        if (createdTic.ticType == TicType.Face || createdTic.ticType == TicType.Floor)
                        {
                            createdTic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
                        }
                        else if (createdTic.ticType == TicType.Decor || createdTic.ticType == TicType.Border)
                        {
                            createdTic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.pcs);
                        }
                        else
                        {
                            createdTic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
                        }
                    }
                }
                else
                {
                    if (createdTic.ticType == TicType.Face || createdTic.ticType == TicType.Floor)
                    {
                        createdTic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
                    }
                    else if (createdTic.ticType == TicType.Decor || createdTic.ticType == TicType.Border)
                    {
                        createdTic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.pcs);
                    }
                    else
                    {
                        createdTic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
                    }
                }

                createdTic.ticImageWebUri = subparts[6];
                createdTic.ticArticle = subparts[7];
                createdTic.ticID = subparts[8];

                if (links.settingsManager.isQuavirixVersion)
                {
                    // Stock and box area are optional; a missing or unparsable value leaves the
                    // field at its default.
                    try { createdTic.ticRemainingCountInStore = Convert.ToSingle(subparts[9]); }
                    catch { }

                    try { createdTic.ticAreaInBox = Convert.ToSingle(subparts[10]); }
                    catch { }
                }

                // The local image path is derived after all the fields above are set, because
                // GetPathTicImage receives the finished tile.
                createdTic.ticImageUri = links.parser.GetPathTicImage(createdTic, false);

                foundedCollection.tics.Add(createdTic);
            }

            List<TileInCollection> faces = new List<TileInCollection>();
            List<TileInCollection> floors = new List<TileInCollection>();
            List<TileInCollection> borders = new List<TileInCollection>();
            List<TileInCollection> decors = new List<TileInCollection>();
            List<TileInCollection> others = new List<TileInCollection>();

            // Takes every tile out of tics by type, stepping j back after each removal, and
            // re-adds them grouped in the order Face, Floor, Border, Decor, Other.
            for (int j = 0; j < foundedCollection.tics.Count; j++)
            {
                TileInCollection tic = foundedCollection.tics[j];

                if (tic.ticType == TicType.Face)
                {
                    faces.Add(tic);
                    foundedCollection.tics.RemoveAt(j);
                    j--;
                }
                else if (tic.ticType == TicType.Floor)
                {
                    floors.Add(tic);
                    foundedCollection.tics.RemoveAt(j);
                    j--;
                }
                else if (tic.ticType == TicType.Border)
                {
                    borders.Add(tic);
                    foundedCollection.tics.RemoveAt(j);
                    j--;
                }
                else if (tic.ticType == TicType.Decor)
                {
                    decors.Add(tic);
                    foundedCollection.tics.RemoveAt(j);
                    j--;
                }
                else if (tic.ticType == TicType.Other)
                {
                    others.Add(tic);
                    foundedCollection.tics.RemoveAt(j);
                    j--;
                }
            }

            // Each group is expanded by layouter.GetTicsInAllOrientations before it is appended,
            // so the grouped order also holds for the added orientations.
            faces = links.layouter.GetTicsInAllOrientations(faces);
            foundedCollection.tics.AddRange(faces);
            floors = links.layouter.GetTicsInAllOrientations(floors);
            foundedCollection.tics.AddRange(floors);
            borders = links.layouter.GetTicsInAllOrientations(borders);
            foundedCollection.tics.AddRange(borders);
            decors = links.layouter.GetTicsInAllOrientations(decors);
            foundedCollection.tics.AddRange(decors);
            others = links.layouter.GetTicsInAllOrientations(others);
            foundedCollection.tics.AddRange(others);
        }

        if (links.settingsManager.isOnlineDemoVersion && Translator.language == Language.En)
        {
            // КОСТЫЛЬ (Ядро Online в английском показывает плитки на русском. Оставляем только те плитки, названия которых полностью на английском, чтобы не "поплыл" интерфейс)
            for (int j = 0; j < foundedCollection.tics.Count; j++)
            {
                TileInCollection tic = foundedCollection.tics[j];

                // Runs after the orientation expansion, so every orientation of a tile whose name
                // starts with a Cyrillic letter is removed.
                if (Parser.alphabet_rus.IndexOf(tic.ticName[0]) != -1)
                {
                    foundedCollection.tics.RemoveAt(j);
                    j--;
                }
            }
        }

        if (links.parser.finishParsing) links.guiManager.CloseWaitWindow();
    }

    public IEnumerator GetCollectionImageUri(Collection _collection, bool _waitWindow)
    {
        if (_waitWindow)
        {
            links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка изображения коллекции"));
            for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();
        }

        links.parser.parseCollections.Clear();
        _collection.collectionImageUris.Clear();

        // With the fake online base, the image path is built from the names without a request,
        // e.g. base + "Images/B/C/C.jpg".
        if (links.parser.allowOnlineFakeBase)
        {
            string imageUri = links.parser.onlineFakeBaseDirectoryUri + "Images/" + _collection.brandName + "/" + _collection.collectionName + "/" + _collection.collectionName + ".jpg";
            _collection.collectionImageUris.Add(imageUri);
        }
        else
        {
            WWWForm form = new WWWForm();
            form.AddField("reason", "getCollectionImageUri");
            form.AddField("brand", _collection.brandName);
            form.AddField("collection", _collection.collectionName);
            yield return StartCoroutine(SendRequest(form, "getCollectionImageUri"));

            if (!response.StartsWith("Error"))
            {
                // URIs are ';'-separated; blank entries are skipped, entries starting with "http"
                // are kept as they are, and any other entry gets storeDomain prepended.
                string[] uris = response.Split(new char[] { ';' });

                for (int j = 0; j < uris.Length; j++)
                {
                    if (uris[j].Trim() != String.Empty)
                    {
                        string uri = uris[j].Trim();

                        if (uri.StartsWith("http"))
                        {
                            _collection.collectionImageUris.Add(uri);
                        }
                        else
                        {
                            _collection.collectionImageUris.Add(links.settingsManager.storeDomain + uri);
                        }
                    }
                }
            }
        }

        // Any previously loaded images are unloaded before the new slots are added.
        links.parser.UnloadRenderImage(_collection, true, true);

        for (int j = 0; j < _collection.collectionImageUris.Count; j++)
        {
            // Appends one null slot per URI; LoadRenderImage later fills a slot by the same index
            // j.
            _collection.collectionImages.Add(null);
        }

        // Only the welrivex version loads every image here, one after another; other versions
        // leave the slots null.
        if (links.settingsManager.isWelrivexVersion)
        {
            for (int j = 0; j < _collection.collectionImages.Count; j++)
            {
                yield return StartCoroutine(links.parser.LoadRenderImage(_collection, false, j, false, false));
            }
        }

        // The window is closed only if this call opened it and parsing has finished.
        if (_waitWindow && links.parser.finishParsing) links.guiManager.CloseWaitWindow();
    }

    public IEnumerator CreateOrder()
    {
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка данных для заказа"));

        for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

        links.parser.orderIndex = String.Empty;
        WWWForm form = new WWWForm();
        form.AddField("reason", "createOrder");

        // allowSendPennyInOrder chooses two decimals or none for every money value in the order,
        // e.g. 1234.56 becomes "1234.56" or "1235".
        string moneyFormat = links.settingsManager.allowSendPennyInOrder ? "f2" : "f0";

        string tilesString = string.Empty;

        for (int j = 0; j < links.budgeter.budgetTics.Count; j++)
        {
            UsedTic bt = links.budgeter.budgetTics[j];
            string costArea = string.Empty;

            // The quantity sent depends on the tile's units: area with reserve to five decimals
            // for sqm, tile count for pcs, box count for box. Any other units send an empty
            // quantity.
            if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm)))
            {
                costArea = bt.areaTiles_withReserve.ToString("f5");
            }
            else if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.pcs)))
            {
                costArea = bt.countTiles_withReserve.ToString();
            }
            else if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box)))
            {
                costArea = bt.countBoxes_withReserve.ToString();
            }

            // Each budget line becomes "article;brand;collection;name;price;units;quantity;cost".
            // Lines are joined with "\r\n" and no separator follows the last one.
            tilesString += bt.tic.ticArticle + ";" + bt.tic.ticBrandName + ";" + bt.tic.ticCollectionName + ";" + bt.tic.ticName + ";" + bt.tic.ticPrice.ToString(moneyFormat) + ";" + bt.tic.ticUnits + ";" + costArea + ";" + bt.costTiles_withReserve.ToString(moneyFormat);

            if (j != links.budgeter.budgetTics.Count - 1)
            {
                tilesString += "\r\n";
            }
        }

        form.AddField("tiles", tilesString);
        form.AddField("totalCost", links.budgeter.GetTotalTilesCost().ToString(moneyFormat));
        form.AddField("nameCustomer", links.guiManager.customerName);
        form.AddField("emailCustomer", links.guiManager.customerMail);
        form.AddField("phoneCustomer", links.guiManager.customerPhone);
        form.AddField("adressCustomer", links.guiManager.customerAdress);
        form.AddField("commentCustomer", links.guiManager.customerComment);

        string printText = "Запрос createOrder" + "\n" + tilesString + "\n" + links.budgeter.GetTotalTilesCost().ToString(moneyFormat) + "\n" + links.guiManager.customerName + "\n" + links.guiManager.customerMail + "\n" + links.guiManager.customerPhone + "\n" + links.guiManager.customerAdress + "\n" + links.guiManager.customerComment;
        print(printText);

        // SendRequest sets orderAccepted and parser.orderIndex from the reply before the branch
        // below reads them.
        yield return StartCoroutine(SendRequest(form, "createOrder"));

        if (orderAccepted)
        {
            // On success the design project is shared by mail to the customer's address, and the
            // wait window is left open for that step.
            StartCoroutine(links.social.ShareDesignProject(ShareTarget.Mail, links.guiManager.customerMail));
        }
        else
        {
            // On failure the wait window is replaced by the order info window, which can show
            // orderServerAnswer.
            links.guiManager.CloseWaitWindow();
            links.guiManager.OpenCloseOrderPostInfoWindow(true);
        }
    }

    /// <summary>
    /// Places the order without a server request: the budget is encoded as a basket query string
    /// and a page-side OpenURL call sends the user to the store's basket.
    /// </summary>
    public IEnumerator CreateOrder_quavirix()
    {
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка данных для заказа"));

        for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

        links.parser.orderIndex = String.Empty;

        string storeScriptUri = string.Empty;

        // The terminal version of the app uses a separate basket path.
        if (links.settingsManager.isQuavirixTerminalVersion)
        {
            storeScriptUri = "http://www.quavirix-shop.example/t/personal/basket/";
        }
        else
        {
            storeScriptUri = "http://www.quavirix-shop.example/personal/basket/";
        }

        string tilesString = string.Empty;

        for (int j = 0; j < links.budgeter.budgetTics.Count; j++)
        {
            UsedTic bt = links.budgeter.budgetTics[j];
            string costArea = string.Empty;

            if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm)))
            {
                costArea = bt.areaTiles_withReserve.ToString("f5");
            }
            else if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.pcs)))
            {
                costArea = bt.countTiles_withReserve.ToString();
            }
            else if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box)))
            {
                costArea = bt.countBoxes_withReserve.ToString();
            }

            // Each entry is "ID" + "x" + quantity, joined with ';', e.g. two tiles give
            // "elementids=A1x2.50000;B7x4".
            tilesString += bt.tic.ticID + "x" + costArea;

            if (j != links.budgeter.budgetTics.Count - 1)
            {
                tilesString += ";";
            }
        }

        tilesString = "elementids=" + tilesString;

        storeScriptUri = storeScriptUri + "?" + tilesString;

        string printText = "Запрос createOrder_quavirix" + "\n" + storeScriptUri;
        print(printText);

        // ExternalCall relies on a page-side OpenURL function, with the same argument order as in
        // SendRequest.
        Application.ExternalCall("OpenURL", storeScriptUri, string.Empty, Translator.GetString("Перейти в корзину?"), Translator.GetString("Перейти"));

        links.parser.orderIndex = String.Empty;
        orderAccepted = true;

        if (orderAccepted)
        {
            links.guiManager.CloseWaitWindow();
        }
        else
        {
            links.guiManager.CloseWaitWindow();
            links.guiManager.OpenCloseOrderPostInfoWindow(true);
        }

        // Clears the GUI's buy-in-progress flag once the basket redirect has been issued.
        links.guiManager.onBuyProcess = false;
        print("Отправка запроса завершена. dataPath: " + Application.dataPath + " | script: " + storeScriptUri);
    }

    /// <summary>
    /// Sends a customer mail through the store script. It reads parser.orderIndex and
    /// social.createdProjectUri_full as they stand, so it gives full data only after a successful
    /// order and project upload have set them.
    /// </summary>
    public void SendMailAsRequest(string _adress, string _title, string _text)
    {
        string designProjectUri = links.social.createdProjectUri_full;

        string adress = _adress;

        string title = _title;
        string text = _text;
        string orderIndex = links.parser.orderIndex;
        string designProject = designProjectUri;

        WWWForm form = new WWWForm();
        form.AddField("reason", "sendMailToCustomer");
        form.AddField("adress", adress);
        form.AddField("title", title);
        form.AddField("text", text);
        form.AddField("orderIndex", orderIndex);
        form.AddField("designProject", designProject);
        print("Форма для запроса sendMailToCustomer. Поле adress: " + adress + ", title: " + title + ", orderIndex: " + orderIndex + ", designProject: " + designProject + "\n");
        // Started without being awaited; the caller returns at once, and the reply later
        // overwrites response like any other request.
        StartCoroutine(SendRequest(form, "sendMailToCustomer"));
    }
}
