using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour
{
    #region Windows

    // ОКНО СО СПИСКОМ ПРИНТЕРОВ
    private void ShowPrintersWindow()
    {
        // Fades the background unless the wait window is already showing.
        if (!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();

        float width = 600;
        float height = 500;

        // Centres the window. For example, on 1920x1080 the origin is (660, 290).
        Rect window_rect_local = new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, width, height);

        GUI.BeginGroup(window_rect_local, string.Empty, styles.window);

        // Оглавление окна
        Rect black2_rect_local = new Rect(0, 0, window_rect_local.width, 50);
        Rect label_window_description2_rect = new Rect(10, 5, 400, 40);
        Rect closebutton_window3_rect = new Rect(window_rect_local.width - 40, 5, closeButton_width, closeButton_width);

        // Единица строки списка
        float rowHeight = 30;
        float rowsOffset = 5;

        // Список
        Rect list_printers_rect_local = new Rect(0, black2_rect_local.yMax + rowsOffset, window_rect_local.width, window_rect_local.height - black2_rect_local.yMax - rowsOffset * 2);
        // This is the same list rect converted to screen coordinates by adding the window origin,
        // because rects inside BeginGroup are local.
        printerwWindowPrinters_rect = new Rect(window_rect_local.xMin + list_printers_rect_local.xMin, window_rect_local.yMin + list_printers_rect_local.yMin, list_printers_rect_local.width, list_printers_rect_local.height);

        // Скроллбар списка результата
        Rect standartScrollbar_printers_rect = new Rect(list_printers_rect_local.xMax - standartScrollbar_width - 2, list_printers_rect_local.yMin, standartScrollbar_width, list_printers_rect_local.height);

        // Высота списка в пикселах
        float listHeight = Mathf.Clamp(links.exporter.printers_printersWindow.Length * rowHeight + links.exporter.printers_printersWindow.Length * rowsOffset - list_printers_rect_local.height, 0, 1000000);
        // listHeight is how far the rows overflow the visible list, and it is 0 when they fit.
        // With 20 printers the rows take 20*30 + 20*5 = 700 px against a visible 500 - 50 - 2*5 =
        // 440 px, so the overflow is 260. A scroll value of 0.5 then shifts the rows by 130 px.
        float scrolledHeight = Mathf.Clamp(listHeight * links.guiManager.printersBrowser_printers_scrollValue, 0, listHeight);

        // Создаем список Rect'ов для строк списка печов
        List<Rect> printersRows = new List<Rect>();

        for (int i = 0; i < links.exporter.printers_printersWindow.Length; i++)
        {
            // Rows are laid out in list-local coordinates and moved up by scrolledHeight. The
            // width leaves a 10 px left margin, the scrollbar, a 2 px gap and a 10 px right
            // margin.
            printersRows.Add(new Rect(10, rowHeight * i + rowsOffset * i - scrolledHeight, window_rect_local.width - 10 - standartScrollbar_width - 2 - 10, rowHeight));
        }



        // Текст описания окна
        string windowDescription = Translator.GetString("Выбор принтера. Текущий принтер:\n") + links.exporter.currentPrinter;

        GUI.Box(black2_rect_local, string.Empty, styles.background_01);
        GUI.Label(label_window_description2_rect, windowDescription, styles.label_01);


        // This inner group clips the rows to the list area, so rows scrolled above its top are
        // hidden.
        GUI.BeginGroup(list_printers_rect_local);

        for (int i = 0; i < printersRows.Count; i++)
        {
            if (GUI.Button(printersRows[i], links.exporter.printers_printersWindow[i], styles.standartGrayButton_01))
            {
                links.exporter.currentPrinter = links.exporter.printers_printersWindow[i];
                links.guiManager.OpenClosePrintersWindow(false);
                // The window has just been closed, so the remaining rows are not drawn this frame.
                break;
            }
        }

        GUI.EndGroup();

        // Отображаем вертикальный скроллбар
        if (listHeight > 0d)
        {

            // The scrollbar runs to 1.1, but scrolledHeight is clamped to listHeight, so the range
            // past 1.0 adds no further shift. The bar is drawn only when the rows overflow.
            ShowVerticalScrollbar(standartScrollbar_printers_rect, ref links.guiManager.printersBrowser_printers_scrollValue, 0.0f, 1.1f);
        }

        if (GUI.Button(closebutton_window3_rect, string.Empty, styles.closeButton))
        {
            links.guiManager.OpenClosePrintersWindow(false);
        }

        // Closes the outer group opened at the top. Every BeginGroup must be paired within the
        // same OnGUI pass.
        GUI.EndGroup();

    }
    #endregion Windows

    #region WindowsActions

    // ОКНО РЕДАКТИРОВАНИЯ КОЛЛЕКЦИИ

    // Окно редактирования коллекции. Кнопка "Сортировать плитки по названию"
    private void EditCollectionWindowSortTilesByNameButton_Click()
    {
        links.collectionEditor.collectionForEditCollectionWindow.tics.Sort(new TicsComparerByName());
    }
    // Окно редактирования коллекции. Кнопка "Сортировать плитки по типу"
    private void EditCollectionWindowSortTilesByTypeButton_Click()
    {
        links.collectionEditor.collectionForEditCollectionWindow.tics.Sort(new TicsComparerByType());
    }
    // Окно редактирования коллекции. Кнопка "Добавить плитку"
    private void EditCollectionWindow_AddTileButton_Click()
    {
        links.collectionEditor.onAddTile = true;
        links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
    }
    // Окно редактирования коллекции. Кнопка "Добавить коллекцию"
    private void EditCollectionWindow_AddCollectionButton_Click()
    {
        // Adding a collection also sets the add-tile flag, and the collection goes to the current
        // brand.
        links.collectionEditor.onAddCollection = true;
        links.collectionEditor.onAddTile = true;
        links.collectionEditor.addCollectionToCurrentBrand = true;
        links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
    }
    // Окно редактирования коллекции. Кнопка "Готово"
    private void EditCollectionWindow_DoneButton_Click()
    {
        // An activated mobile copy applies the base directly. Otherwise the added-tile count is
        // stored and checked against the current limit, and one of two shop status windows opens.
        if (links.general.activationState_mobile == ActivationState.Activated)
            StartCoroutine(links.parser.ApplyBase());
        else
        {
            int count = links.parser.CheckCountAddedTiles();

            // Устанавливаем текущее количество дополнительных плиток
            links.general.countAdditionTilesForApplyBase = count;

            print("addedCount / limit: " + count + " / " + links.general.additionTilesLimit_current);
            // A count equal to the limit still counts as within it.
            if (count <= links.general.additionTilesLimit_current)
            {
                links.guiManager.OpenCloseShopStatus_02(true);
            }
            else
            {
                links.guiManager.OpenCloseShopStatus_03(true);
            }
        }

        // Сохранение параметров приложения (DALRODOR)
        if (links.general.version_dalrodor)
            links.settingsManager.SaveSettings();
    }

    // Окно редактирования коллекции. Кнопка "Отмена"
    private void EditCollectionWindow_CancelButton_Click()
    {
        links.guiManager.OpenCloseEditCollectionWindow(false);
        // Cancel reloads the selected collection and refreshes the palettes and tile type order,
        // so the view no longer reflects the edits.
        StartCoroutine(links.general.ChangeCollectionWrapper_Online(links.parser.selectedCollection, false, true, false));
        links.general.SetTicCellsPalette_selectedCollection();
        links.general.SetTicCellsPalette_searchedExtraCollections();
        links.layouter.SortTileTypes();

        // Сохранение параметров приложения (DALRODOR)
        if (links.general.version_dalrodor)
            links.settingsManager.SaveSettings();
    }
    /// <summary>
    /// Окно редактирования коллекции. Таблица. Строка таблицы. Кнопка "Удаление плитки".
    /// </summary>
    /// <param name="_tic">Плитка</param>
    private void EditCollectionTableRow_DeleteButton_Click(TileInCollection _tic)
    {
        links.collectionEditor.ticForDelete_editCollection = _tic;

        links.guiManager.OpenCloseDeleteTilesWindow(true);
    }
    /// <summary>
    /// Окно редактирования коллекции. Таблица. Строка таблицы. Кнопка "Изменить фото плитки".
    /// </summary>
    /// <param name="_tic"></param>
    private void EditCollectionTableRow_ChangePhotoButton_Click(TileInCollection _tic)
    {
        links.collectionEditor.onChangeTilePhoto = true;
        links.collectionEditor.ticForChangePhoto_editCollection = _tic;

        links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
    }
    /// <summary>
    /// Окно редактирования коллекции. Таблица. Строка таблицы. 
    /// Кнопка "Копировать плитку". Создает копию плитки.
    /// </summary>
    /// <param name="_tic"></param>
    private void EditCollectionTableRow_TicCopyButton_Click(TileInCollection _tic)
    {
        // The copy is built from the vertical texture of the source. The source's index is passed
        // to AddTile, and IndexOf gives -1 if _tic is not in this collection.
        Texture2D ticImage_vertical = Tools.GetVerticalTexture(_tic.ticTexture_vertical);

        // Индекс копируемой плитки
        int _ticIndex = links.collectionEditor.collectionForEditCollectionWindow.tics.IndexOf(_tic);

        TileInCollection tileInCollection = links.collectionEditor.AddTile(links.collectionEditor.collectionForEditCollectionWindow.tics, ticImage_vertical, links.collectionEditor.collectionForEditCollectionWindow, true, _ticIndex);

        // The copy's name and ID are set to the same unique name derived from the source's name.
        tileInCollection.ticName = tileInCollection.ticID = links.parser.GetUniqueTicName(tileInCollection, _tic.ticName, links.collectionEditor.collectionForEditCollectionWindow.tics);

        // Type, units, size and edit state are carried over. Price, count in box and area in box
        // are not copied here.
        tileInCollection.ticType = _tic.ticType;
        tileInCollection.ticUnits = _tic.ticUnits;
        tileInCollection.ticSize = _tic.ticSize;
        tileInCollection.ticType_russianName = _tic.ticType_russianName;
        tileInCollection.imageEdited = _tic.imageEdited;

    }
    /// <summary>
    /// Окно редактирования коллекции. Таблица. Строка таблицы. 
    /// Кнопка "Установить цену для всех плиток данного типа". Устанавливает цену текущей плитки для всех плиток для данного типа.
    /// </summary>
    /// <param name="_sourceTic"></param>
    /// <param name="_targetTics"></param>
    private void EditCollectionTableRow_ApplyPriceToTypeButton_Click(TileInCollection _sourceTic, List<TileInCollection> _targetTics)
    {
        // Every tile of the same type in the list is affected, including the source itself. Price,
        // units, count in box and area in box always move together.
        foreach (TileInCollection _targetTic in _targetTics)
        {
            if (_targetTic.ticType == _sourceTic.ticType)
            {
                _targetTic.ticPrice = _sourceTic.ticPrice;
                _targetTic.ticUnits = _sourceTic.ticUnits;
                _targetTic.ticCountInBox = _sourceTic.ticCountInBox;
                _targetTic.ticAreaInBox = _sourceTic.ticAreaInBox;
            }
        }
    }

    /// <summary>
    /// Окно редактирования коллекции. Таблица. Строка таблицы. 
    /// Кнопка "Установить размер для всех плиток данного типа". Устанавливает размер текущей плитки для всех плиток для данного типа.
    /// </summary>
    /// <param name="_sourceTic"></param>
    /// <param name="_targetTics"></param>
    private void EditCollectionTableRow_ApplySizeToTypeButton_Click(TileInCollection _sourceTic, List<TileInCollection> _targetTics)
    {
        foreach (TileInCollection _targetTic in _targetTics)
        {
            if (_targetTic.ticType == _sourceTic.ticType)
            {
                _targetTic.ticSize = _sourceTic.ticSize;

                // These flags make the size text fields reload, so they show the new size instead
                // of stale typed text.
                _targetTic.textfieldvalue_editcollection_ticSizeX_needReset = true;
                _targetTic.textfieldvalue_editcollection_ticSizeY_needReset = true;
            }
        }
    }

    // ОКНО ПРОВЕРКИ ИЗОБРАЖЕНИЙ ИЗ WEB-ИСТОЧНИКА
    // Окно проверки изображений из WEB-источника. Нажатие на картинку для выбора.
    private void ValidateImagesFromWebWindow_Image_Click(Texture2D _image)
    {
        // In add mode a click toggles the image in the selection. In change-photo mode a single
        // click applies the image and closes the window.
        if (links.collectionEditor.onAddTile)
        {
            if (links.webParser.imagesSelected.Contains(_image))
            {
                links.webParser.imagesSelected.Remove(_image);
            }
            else
            {
                links.webParser.imagesSelected.Add(_image);
            }
        }
        else if (links.collectionEditor.onChangeTilePhoto)
        {
            links.collectionEditor.SetPhotoToTile(links.collectionEditor.ticForChangePhoto_editCollection, _image);

            // Закрываем окно проверки изображений из WEB-источника
            links.guiManager.OpenCloseValidateImagesFromWebWindow(false);

            links.collectionEditor.onChangeTilePhoto = false;
        }
    }
    // Окно проверки изображений из WEB-источника. Кнопка "Готово".
    private void ValidateImagesFromWebWindow_DoneButton_Click()
    {
        // Selected images are applied before both mode flags are cleared.
        links.collectionEditor.ApplyValidatedImages();

        // Закрываем окно проверки изображений из WEB-источника
        links.guiManager.OpenCloseValidateImagesFromWebWindow(false);
        links.collectionEditor.onAddTile = false;
        links.collectionEditor.onChangeTilePhoto = false;
    }
    // Окно проверки изображений из WEB-источника. Кнопка "Отмена".
    private void ValidateImagesFromWebWindow_CancelButton_Click()
    {
        // Закрываем окно проверки изображений из WEB-источника
        links.guiManager.OpenCloseValidateImagesFromWebWindow(false);
        links.collectionEditor.onAddTile = false;
        links.collectionEditor.onChangeTilePhoto = false;
    }


    // ОКНО ФОТОКАМЕРЫ
    // Окно фотокамеры. Кнопка "Готово". Сделать снимок
    private void PhotoWindow_DoneButton_Click()
    {
        // The photo is taken before the camera window closes, and onCropPhotoImage is set before
        // the crop window opens with that photo. onAddTile and onChangeTilePhoto stay set so the
        // crop Done handler can pick the branch.
        links.general.TakePhoto();

        // Закрываем окно фотокамеры
        links.guiManager.OpenClosePhotoWindow(false);
        links.collectionEditor.onCropPhotoImage = true;

        // Открываем окно обрезки изображений
        links.guiManager.OpenCloseCropImageWindow(true, links.general.photo);
    }

    // Окно фотокамеры. Кнопка "Отмена". Отмена съемки
    private void PhotoWindow_CancelButton_Click()
    {
        // Закрываем окно фотокамеры
        links.guiManager.OpenClosePhotoWindow(false);
        links.collectionEditor.onAddTile = false;
        links.collectionEditor.onChangeTilePhoto = false;
    }

    // ОКНО ОБРЕЗКИ ИЗОБРАЖЕНИЙ
    // Окно обрезки изображений. Кнопка "Готово".
    private void CropPhotoWindow_DoneButton_Click()
    {
        // Сохраняем обрезанное изображение плитки в коллекция
        Texture2D texture = Tools.CropImage(links.collectionEditor.imageForCrop, new Vector4(links.collectionEditor.cropImage_limits[0], 1f - links.collectionEditor.cropImage_limits[1], links.collectionEditor.cropImage_limits[2], 1f - links.collectionEditor.cropImage_limits[3]));

        // Это плитка из фотокамеры
        if (links.collectionEditor.onAddTile && links.collectionEditor.onCropPhotoImage)
        {
            // The new tile is passed position 0.
            TileInCollection tileInCollection = links.collectionEditor.AddTile(links.collectionEditor.collectionForEditCollectionWindow.tics, texture, links.collectionEditor.collectionForEditCollectionWindow, true, 0);

            // Each new camera tile gets the translated default wall tile name made unique within
            // the collection. Name and ID are always the same value.
            tileInCollection.ticName = tileInCollection.ticID = links.parser.GetUniqueTicName(tileInCollection, Translator.GetString("Настенная плитка") + " 1", links.collectionEditor.collectionForEditCollectionWindow.tics);

            tileInCollection.ticType = TicType.Face;
            tileInCollection.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
            tileInCollection.ticSize = links.collectionEditor.defaultTicSize_face;
            tileInCollection.ticType_russianName = links.parser.GetTicTypeRussianName(tileInCollection.ticType);
            tileInCollection.imageEdited = true;

            links.collectionEditor.onAddTile = false;
        }
        // Это изменение фотографии плитки из фотокамеры
        else if (links.collectionEditor.onChangeTilePhoto && links.collectionEditor.onCropPhotoImage)
        {
            links.collectionEditor.SetPhotoToTile(links.collectionEditor.ticForChangePhoto_editCollection, texture);

            links.collectionEditor.onChangeTilePhoto = false;
        }
        //Это плитка  з интернету
        else if (links.collectionEditor.onCropWebImage)
        {
            // The previous texture at this index is destroyed before it is replaced. The index
            // must be valid for the images list.
            if (links.webParser.images[links.collectionEditor.indexCroppedWebImage] != null)
                Destroy(links.webParser.images[links.collectionEditor.indexCroppedWebImage]);

            links.webParser.images[links.collectionEditor.indexCroppedWebImage] = texture;

            links.collectionEditor.onCropWebImage = false;
        }
        // Это плитка з файлового браузера
        else if (links.collectionEditor.onCropFileImage)
        {
            // cropedFiles and cropedImages are parallel lists that share an index. A new file is
            // appended to both together, and a file already cropped gets only its image replaced.
            string file = links.fileBrowser.files_fileBrowser_mobile[links.collectionEditor.indexCroppedFileImage];

            int index = links.fileBrowser.cropedFiles_fileBrowser_mobile.IndexOf(file);

            if (index == -1)
            {
                links.fileBrowser.cropedImages_fileBrowser_mobile.Add(texture);
                links.fileBrowser.cropedFiles_fileBrowser_mobile.Add(file);
            }
            else
                links.fileBrowser.cropedImages_fileBrowser_mobile[index] = texture;

            // Thumbnails for the current folder are rebuilt so the cropped image shows in the
            // browser.
            StartCoroutine(links.fileBrowser.GetTexturesThumbnailsForFolder_Mobile(links.fileBrowser.currentDirectory_fileBrowser_mobile));

            links.collectionEditor.onCropFileImage = false;
        }

        // Закрываем окно обрезки изображений
        links.guiManager.OpenCloseCropImageWindow(false, null);
    }

    // Окно обрезки изображений. Кнопка "Отмена".
    private void CropPhotoWindow_CancelButton_Click()
    {
        // Это плитка из фотокамеры
        if (links.collectionEditor.onAddTile && links.collectionEditor.onCropPhotoImage)
        {
            links.collectionEditor.onAddTile = false;
        }
        // Это изменение фотографии плитки из фотокамеры
        else if (links.collectionEditor.onChangeTilePhoto && links.collectionEditor.onCropPhotoImage)
        {
            links.collectionEditor.onChangeTilePhoto = false;
        }
        //Это плитка  з интернету
        else if (links.collectionEditor.onCropWebImage)
        {
            links.collectionEditor.onCropWebImage = false;
        }
        // Это плитка з файлового браузера
        else if (links.collectionEditor.onCropFileImage)
        {
            links.collectionEditor.onCropFileImage = false;
        }

        // Закрываем окно обрезки изображений
        links.guiManager.OpenCloseCropImageWindow(false, null);
    }

    // ОКНО ФАЙЛОВОГО БРАУЗЕРА
    // Окно файлового браузера. Кнопка "Корень". Переход в корневую папку.
    private void FileBrowser_RootButton_Click()
    {
        // Any exception is only printed, and the click then does nothing more.
        try
        {
            // Находим путь к корневой папке текущей директории
            string rootPathUri = Path.GetPathRoot(links.fileBrowser.currentDirectory_fileBrowser_mobile);

            links.fileBrowser.ChangeCurrentDirectory_Mobile(rootPathUri);
        }
        catch (Exception e)
        {
            print("Ошибка при возврате к корневой папке: " + e.Message);
        }
    }
    // Окно файлового браузера. Кнопка "На папку выше". Переход на папку выше.
    private void FileBrowser_UpButton_Click()
    {
        try
        {
            // Находим путь к родительской папке текущей директории
            string parentPathUri = Directory.GetParent(links.fileBrowser.currentDirectory_fileBrowser_mobile).FullName;

            links.fileBrowser.ChangeCurrentDirectory_Mobile(parentPathUri);
        }
        catch (Exception e)
        {
            print("Ошибка при возврате к предыдущей папке: " + e.Message);
        }

    }
    // Окно файлового браузера. Кнопка "Применить текущую папку". Подтверждение использования текущей папки для сбора файлов плиток.
    private void FileBrowser_ApplyDirectoryButton_Click()
    {
        links.fileBrowser.ApplyCurrentDirectory_Mobile();
    }
    // Окно файлового браузера. Нажатие на заголовок текущей директории для возврата к предыдущим директориям.
    public void FileBrowser_ParentItem_Click(int _index, string[] _allDirectories)
    {
        // Создаем путь из элементов директорий, находящихся перед данной директорией
        string newCurrentDirectory = string.Empty;
        // Rebuilds the path from segments 0 through _index inclusive, each followed by one
        // separator; a root segment ("/" or "C:\") keeps its own. For example, {"/","a","b"} with
        // index 1 gives "/a/". An index past the array throws here, outside the try.
        for (int i = 0; i <= _index; i++)
        {
            newCurrentDirectory += _allDirectories[i].TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        try
        {
            links.fileBrowser.ChangeCurrentDirectory_Mobile(newCurrentDirectory);
        }
        catch (Exception e)
        {
            print("Ошибка при переходе к папке: " + e.Message);
        }
    }
    // Окно файлового браузера. Нажатие на директорию.
    public void FileBrowser_DirectoryItem_Click(int i)
    {
        try
        {
            links.fileBrowser.ChangeCurrentDirectory_Mobile(links.fileBrowser.folders_fileBrowser_mobile[i]);
        }
        catch (Exception e)
        {
            print("Ошибка при переходе к папке: " + e.Message);
        }
    }

    // Окно файлового браузера. Нажатие на файл с изображением плитки.
    public void FileBrowser_FileItem_Click(int i)
    {
        string file = links.fileBrowser.files_fileBrowser_mobile[i];

        // Режим выбора одной плитки
        if (links.collectionEditor.onChangeTilePhoto)
        {
            // Changing a photo keeps exactly one selected file, while adding tiles toggles files
            // in and out of a multi-selection.
            links.fileBrowser.selectedFiles_fileBrowser_mobile.Clear();
            links.fileBrowser.selectedFiles_fileBrowser_mobile.Add(file);
        }
        // Режим выбора нескольких плиток
        else
        {
            if (!links.fileBrowser.selectedFiles_fileBrowser_mobile.Contains(file))
            {
                links.fileBrowser.selectedFiles_fileBrowser_mobile.Add(file);
            }
            else
            {
                links.fileBrowser.selectedFiles_fileBrowser_mobile.Remove(file);
            }
        }

        // Uses realtimeSinceStartup, which is not affected by Time.timeScale.
        links.fileBrowser.lastTimeSelectImage = Time.realtimeSinceStartup;
    }
    // Окно файлового браузера. Нажатие на кнопку "Готово".
    public void FileBrowser_DoneButton_Click()
    {
        print("FileBrowser_DoneButton_Click");

        // Добавление плитки/плиток из файлового браузера
        if (links.collectionEditor.onAddTile || links.collectionEditor.onChangeTilePhoto)
        {
            // Сохраняем из выбранных файлов картинки (им уже установлен размер превью)
            for (int i = 0; i < links.fileBrowser.selectedFiles_fileBrowser_mobile.Count; i++)
            {
                // In change-photo mode the selection normally holds one file, so the tile's photo
                // is set once.
                Texture2D texture = links.fileBrowser.GetTextureByUri(links.fileBrowser.selectedFiles_fileBrowser_mobile[i]);

                if (links.collectionEditor.onAddTile)
                {
                    // Every selected file becomes a new tile with a unique default wall tile name,
                    // each passed position 0.
                    TileInCollection tileInCollection = links.collectionEditor.AddTile(links.collectionEditor.collectionForEditCollectionWindow.tics, texture, links.collectionEditor.collectionForEditCollectionWindow, true, 0);

                    tileInCollection.ticName = tileInCollection.ticID = links.parser.GetUniqueTicName(tileInCollection, Translator.GetString("Настенная плитка") + " 1", links.collectionEditor.collectionForEditCollectionWindow.tics);

                }
                else if (links.collectionEditor.onChangeTilePhoto)
                {
                    links.collectionEditor.SetPhotoToTile(links.collectionEditor.ticForChangePhoto_editCollection, texture);
                }
            }

            // Закрываем файловый браузер
            links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
            // The mode flags are cleared only after the browser has been closed.
            links.collectionEditor.onAddTile = false;
            links.collectionEditor.onChangeTilePhoto = false;
        }
        // Не добавление плитки/плиток из файлового браузера
        else
        {
            // For the folder modes the browser is closed first, and fileBrowserMode is read
            // afterwards. Any other mode only closes the browser.
            links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);

            // Установка пути папки для сохранений
            if (links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory)
            {
                links.saver.savesFolderUri = links.fileBrowser.currentDirectory_fileBrowser_mobile;
                // Save and load differ only in the argument passed to CheckSaves_offline.
                links.saver.CheckSaves_offline(0);
            }
            // Установка пути папок для загрузки сохранений
            else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadDirectory)
            {

                links.saver.savesFolderUri = links.fileBrowser.currentDirectory_fileBrowser_mobile;
                links.saver.CheckSaves_offline(1);
            }
            // Установка пути папки для сохранения проектных ведомостей
            else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory)
                links.parser.printsFolderUri = links.fileBrowser.currentDirectory_fileBrowser_mobile;
        }
    }

    // ОБРАБОТЧИКИ СОБЫТИЙ В ОКНЕ БРАУЗЕРА ZIP-АРХИВОВ

    // Окно браузера zip-архивов. Кнопка одного бренда.
    private IEnumerator ZipsBrowser_BrandItem_Click(ZipBrand _zipBrand, List<ZipBrand> _zipBrands, float _rowHeight, float _rowsOffset, float _yMin)
    {
        // Waits one frame before doing anything else.
        yield return null;

        // Для окна браузера zip-архивов коллекций для добавления. Получаем список коллекций для бренда.
        if (links.collectionEditor.zipsBrowserMode == 0)
        {
            // In mode 0 the brand's collection list is fetched and awaited before the brand is
            // toggled, so the counts below include it.
            yield return StartCoroutine(links.parser.GetCollectionsListForBrand_fromPrinevelRu(_zipBrand));
        }

        // Only one brand stays expanded: clicking toggles this one and the loop below collapses
        // the rest. The row counts are taken after that, so they reflect the new layout.
        _zipBrand.opened_zipsBrowser = !_zipBrand.opened_zipsBrowser;

        // Закрываем все прочие открытые бренды
        foreach (ZipBrand zipBrand in _zipBrands)
        {
            if (zipBrand.opened_zipsBrowser && zipBrand != _zipBrand)
            {
                zipBrand.opened_zipsBrowser = false;
            }
        }

        // Сдвигаем список так, чтобы развернутый бренд был виден полностью вверху
        // Старая сдвинутая точка
        float yMin_old_local = _yMin;

        // Высота скроллируемой области в мировых координатах
        int countRows_total_current = 0;
        foreach (ZipBrand brand in _zipBrands)
        {
            countRows_total_current++;
            if (brand.opened_zipsBrowser)
            {
                countRows_total_current += brand.zipCollections.Count;
            }
        }
        // Gaps fall only between rows, hence count - 1. For example, 5 brands where the open one
        // has 3 collections gives 8 rows, and with row height 30 and offset 5 that is 8*30 + 7*5 =
        // 275.
        float totalHeight_current = _rowHeight * countRows_total_current + _rowsOffset * (countRows_total_current - 1);

        // Количество строк перед текущеми строками в мировых координатах
        float countRows_before_current = 0;
        foreach (ZipBrand brand in _zipBrands)
        {
            if (brand == _zipBrand)
            {
                break;
            }
            countRows_before_current++;
            if (brand.opened_zipsBrowser)
            {
                countRows_before_current += brand.zipCollections.Count;
            }
        }

        // Сдвинутая точка в мировых координатах
        float yMin_current_world = _rowHeight * countRows_before_current + _rowsOffset * countRows_before_current;

        // Целевая сдвиинутая точка в мировых координатах
        float yMin_target_world = yMin_current_world - yMin_old_local;

        // The offset is divided by the whole content height rather than by the overflow, and it is
        // not clamped, so a brand clicked low near the top of the content gives a negative value.
        // For example, 30 / 275 ≈ 0.109.
        float scrollValue = yMin_target_world / totalHeight_current;

        zipsBrowser_list_scrollValue = scrollValue;
    }

    // Окно браузера zip-архивов. Кнопка "Установить" для одного бренда.
    private void ZipsBrowser_InstallBrandButton_Click(ZipBrand _zipBrand)
    {
        // This is true when the collection in the edit window has no tiles, and it is passed on
        // with the install. Mode 0 passes true and mode 1 false; any other mode does nothing.
        bool brandIsEmpty = links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0;

        // Для окна браузера zip-архивов полных коллекций
        if (links.collectionEditor.zipsBrowserMode == 0)
        {
            StartCoroutine(links.parser.InstallZipBrand(_zipBrand, true, brandIsEmpty));
        }
        // Для окна браузера zip-архивов коллекций для добавления
        else if (links.collectionEditor.zipsBrowserMode == 1)
        {
            StartCoroutine(links.parser.InstallZipBrand(_zipBrand, false, brandIsEmpty));
        }
    }
    // Окно браузера zip-архивов. Кнопка "Удалить" для одного бренда.
    private void ZipsBrowser_DeleteBrandButton_Click(ZipBrand _zipBrand)
    {
        // Для окна браузера zip-архивов полных коллекций
        if (links.collectionEditor.zipsBrowserMode == 0)
        {
            StartCoroutine(links.parser.DeleteZipBrand(_zipBrand, true, true));
        }
        // Для окна браузера zip-архивов коллекций для добавления
        else if (links.collectionEditor.zipsBrowserMode == 1)
        {
            StartCoroutine(links.parser.DeleteZipBrand(_zipBrand, false, true));
        }
    }

    // Окно браузера zip-архивов. Нажание на имя одной коллекции.
    private void ZipsBrowser_CollectionItem_Click(ZipCollection _zipCollection)
    {
    }
    // Окно браузера zip-архивов. Кнопка "Установить" для одной коллекции.
    private void ZipsBrowser_InstallCollectionButton_Click(ZipCollection _zipCollection)
    {
        bool brandIsEmpty = links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0;

        // Для окна браузера zip-архивов полных коллекций
        if (links.collectionEditor.zipsBrowserMode == 0)
        {
            StartCoroutine(links.parser.InstallZipCollection(_zipCollection, true, brandIsEmpty));
        }
        // Для окна браузера zip-архивов коллекций для добавления
        else if (links.collectionEditor.zipsBrowserMode == 1)
        {
            StartCoroutine(links.parser.InstallZipCollection(_zipCollection, false, brandIsEmpty));
        }
    }
    // Окно браузера zip-архивов. Кнопка "Удалить" для одной коллекции.
    private void ZipsBrowser_DeleteCollectionButton_Click(ZipCollection _zipCollection)
    {
        // The collection is removed first. Then the edit window moves to the brand's first
        // remaining collection. If none remain, the brand is deleted and the first remaining brand
        // is shown, or an empty brand with an empty collection is added, so the window always has
        // something to edit.
        links.parser.DeleteZipCollection(_zipCollection);

        Brand zipBrand = links.parser.GetBrandByName(_zipCollection.brandName, links.parser.brandsTemp_01);

        // У бренда остались другие коллекции
        if (zipBrand.collections.Count > 0)
        {
            // Изменение текущей коллекции для редактирования
            links.collectionEditor.ChangeCollectionForEditCollectionWindow(zipBrand.collections[0]);
        }
        // У бренда не осталось коллекций
        else
        {
            // Удаляем бренд
            links.parser.DeleteBrand(zipBrand, links.parser.brandsTemp_01);

            // Есть другие бренды
            if (links.parser.brandsTemp_01.Count > 0)
            {
                // Изменения текущего бренда для редактирования
                links.collectionEditor.ChangeBrandForEditCollectionWindow(links.parser.brandsTemp_01[0]);
            }
            // Нет других брендов
            else
            {
                // Добавляем пустой бренд с пустой коллекцией
                links.collectionEditor.AddBrand(false, true, true, links.parser.brandsTemp_01);
            }
        }
    }

    // Окно браузера zip-архивов. Завершение установки одной коллекции.
    private void ZipsBrowser_FinishInstallCollectionButton_Click(ZipCollection _zipCollection)
    {
        // This does the same as the install button for one collection.
        bool brandIsEmpty = links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0;

        // Для окна браузера zip-архивов полных коллекций
        if (links.collectionEditor.zipsBrowserMode == 0)
        {
            StartCoroutine(links.parser.InstallZipCollection(_zipCollection, true, brandIsEmpty));
        }
        // Для окна браузера zip-архивов коллекций для добавления
        else if (links.collectionEditor.zipsBrowserMode == 1)
        {
            StartCoroutine(links.parser.InstallZipCollection(_zipCollection, false, brandIsEmpty));
        }
    }

    // Окно браузера zip-архивов. Кнопка "Удалить все пакеты".
    private void ZipsBrowser_DeleteAllButton_Click()
    {
        // Для окна браузера zip-архивов полных коллекций
        if (links.collectionEditor.zipsBrowserMode == 0)
        {
            StartCoroutine(links.parser.DeleteAllZipCollections(true, true));
        }
        // Для окна браузера zip-архивов коллекций для добавления
        else if (links.collectionEditor.zipsBrowserMode == 1)
        {
            StartCoroutine(links.parser.DeleteAllZipCollections(false, true));
        }
    }
    // Окно браузера zip-архивов. Кнопка "Установить все пакеты".
    private void ZipsBrowser_InstallAllButton_Click()
    {
        // Для окна браузера zip-архивов полных коллекций
        if (links.collectionEditor.zipsBrowserMode == 0)
        {
            StartCoroutine(links.parser.InstallAllZipCollections(true, true));
        }
        // Для окна браузера zip-архивов коллекций для добавления
        else if (links.collectionEditor.zipsBrowserMode == 1)
        {
            StartCoroutine(links.parser.InstallAllZipCollections(false, true));
        }
    }
    // Окно браузера zip-архивов. Кнопка "Готово". Закгрытие окна браузера zip-архивов.
    private void ZipsBrowser_DoneButton_Click()
    {
        // Сброс состояния переключателей
        links.collectionEditor.onAddBrand = false;
        links.collectionEditor.onAddCollection = false;
        links.collectionEditor.onAddTile = false;

        links.guiManager.links.guiManager.OpenCloseZipsBrowser(false);
    }

    // ФИЛЬТРЫ ПРИЛОЖЕНИЯ. КОМБОБОКСЫ
    /// <summary>
    /// Обработчик комбобокса брендов плиток. 
    /// Последний пункт выпадающего списка "Добавить".
    /// </summary>
    public void Combobox_BrandsEditCollection_AddItem_Click()
    {
        // Adding a brand sets all three flags, since a new brand needs a collection and tiles.
        links.collectionEditor.onAddBrand = true;
        links.collectionEditor.onAddCollection = true;
        links.collectionEditor.onAddTile = true;
        links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
    }

    /// <summary>
    /// Обработчик комбобокса брендов плиток. 
    /// Один из пунктов списка.
    /// </summary>
    /// <param name="_item"></param>
    public void Combobox_BrandsEditCollection_Item_Click(string _item)
    {
        links.collectionEditor.ChangeBrandForEditCollectionWindow(links.parser.GetBrandByName(_item, links.parser.brandsTemp_01));
    }

    /// <summary>
    /// Обработчик комбобокса коллекций брендов плиток. 
    /// Последний пункт выпадающего списка "Добавить".
    /// </summary>
    public void Combobox_CollectionsEditCollection_AddItem_Click()
    {
        links.collectionEditor.onAddCollection = true;
        links.collectionEditor.onAddTile = true;
        links.collectionEditor.addCollectionToCurrentBrand = true;
        links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
    }

    /// <summary>
    /// Обработчик комбобокса коллекций брендов плиток. 
    /// Один из пунктов списка.
    /// </summary>
    /// <param name="_item"></param>
    public void Combobox_CollectionsEditCollection_Item_Click(string _item)
    {
        // The collection is looked up by name only within the brand currently shown in the edit
        // window.
        links.collectionEditor.ChangeCollectionForEditCollectionWindow(links.parser.GetCollectionByNameAndBrand(_item, links.collectionEditor.brandForEditCollectionWindow.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01)));
    }
    /// <summary>
    /// Обработчик комбобокса единиц цены плитки. 
    /// Один из пунктов списка.
    /// </summary>
    /// <param name="_item"></param>
    /// <param name="_tic"></param>
    public void Combobox_UnitsEditCollection_Item_Click(string _item, TileInCollection _tic)
    {
        _tic.ticUnits = _item;
    }
    /// <summary>
    /// Обработчик комбобокса типов плиток. Выбор другого типа в плитке. 
    /// Один из пунктов списка.
    /// </summary>
    /// <param name="_item"></param>
    /// <param name="_tic"></param>
    public void Combobox_TypeEditCollection_Item_Click(string _item, TileInCollection _tic)
    {
        // Names that map to Other keep the tile's current type, so Other cannot be chosen here.
        TicType newTicType = links.parser.GetTicTypeNativeName(_item);

        // Для неизвестного типа оставляем текущий тип плитки
        if (newTicType == TicType.Other)
        {
            newTicType = _tic.ticType;
        }

        _tic.ticType = newTicType;
        _tic.ticType_russianName = links.parser.GetTicTypeRussianName(_tic.ticType);

        // Orientation is reset to vertical on every pick, even when the type is unchanged.
        _tic.ticOrientation = LayoutOrientation.Vertical;

    }
    ///////////////////////////////////
    /// Бюджет
    ///////////////////////////////////
    /// <summary>
    /// Обработчик комбобокса единиц цены плитки. 
    /// Один из пунктов списка.
    /// </summary>
    /// <param name="_item"></param>
    /// <param name="_tic"></param>
    private void Combobox_UnitsBudget_Item_Click(string _item, TileInCollection _tic)
    {
        _tic.ticUnits = _item;
        // Changing units marks the budget for recalculation.
        links.budgeter.TurnNeedCalculateBudget(true);
    }



    // ОКНО ВВОДА РАЗМЕРОВ ИЗДЕЛИЯ

    // Окно ввода размеров изделия. Кнопка "Арку в потолок"
    private void ItemSizesWindow_HeightToCeilButton_Click()
    {
        // The arch's size 3 is zeroed, then its height is set to the wall height in millimetres.
        // For example, 2.7 gives "2700".
        links.roomCreator.changedRoomItem.roomItemSize[3] = 0;
        links.roomCreator.changedRoomItem.ChangeEnteredSize((links.roomCreator.wallsHeight * 1000).ToString(), 1);
        links.guiManager.ApplyItemSizes(1);

        // The text fields are reset so they show the values just applied.
        ResetTextfields_itemSizes();
    }

    // Окно ввода размеров изделия. Кнопка "Проем в потолок"
    private void ItemSizesWindow_OverHeightToCeilButton_Click()
    {
        // Size 3 of the item is set to the wall height in millimetres.
        links.roomCreator.changedRoomItem.ChangeEnteredSize((links.roomCreator.wallsHeight * 1000).ToString(), 3);
        links.guiManager.ApplyItemSizes(3);

        ResetTextfields_itemSizes();
    }

    #region Rooms
    // ОКНО ВЫБОРА ТИПОВ КОМНАТ

    // Окно выбора типов комнат. Кнопка "Кухня"
    private void RoomsWindow_CreateKitchen_Click()
    {
        // Order: clear the room, start drawing, switch state, set kitchen mode, then begin at the
        // wall-drawing step.
        links.roomCreator.ClearRoom();
        links.guiManager.StartDrawRoom();
        links.general.ChangeState(PrinevelState.EditRoomSizes);
        links.roomCreator.SetRoomMode(RoomMode.Kitchen);
        links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.DrawWalls);
    }

    // ОКНО КНОПОК ПРАВОЙ ПАНЕЛИ

    // Окно кнопок правой панели. Кнопки выбора типов комнаты
    private void RightPanel_ChangeRoomModeButton_Click(RoomMode _roomMode)
    {
        if (_roomMode == RoomMode.Kitchen)
        {
            links.roomCreator.ClearRoom();
            links.guiManager.StartDrawRoom();
            links.general.ChangeState(PrinevelState.EditRoomSizes);
            links.roomCreator.SetRoomMode(RoomMode.Kitchen);
            links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.DrawWalls);

        }
        else if (_roomMode == RoomMode.Bathroom)
        {
            // Unlike the kitchen, the bathroom keeps the current room.
            links.general.ChangeState(PrinevelState.ChangeRoom);
            links.roomCreator.SetRoomMode(RoomMode.Bathroom);
        }
    }

    // ОКНО ВЫБОРА РАЗМЕРОВ КОМНАТЫ

    private void RoomSizesWindow_CancelButton_Click()
    {
        // Отмена добавления окна
        if (links.guiManager.onAddWindow)
        {
            links.guiManager.CancelAddWindow();
        }
        // Отмена добавления двери
        else if (links.guiManager.onAddDoor)
        {
            links.guiManager.CancelAddDoor();
        }
    }

    // Окно выбора размеров комнаты. Кнопка "Добавить окно"
    private void RoomSizesWindow_AddWindowButton_Click()
    {
        links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[9]);
    }

    // Окно выбора размеров комнаты. Кнопка "Удалить окна"
    private void RoomSizesWindow_ClearWindowsButton_Click()
    {
        links.roomCreator.ClearWindows();
        links.general.UpdateSizes();
    }

    // Окно выбора размеров комнаты. Кнопка "Добавить дверь"
    private void RoomSizesWindow_AddDoorButton_Click()
    {
        links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[10]);
    }
    // Окно выбора размеров комнаты. Кнопка "Удалить двери"
    private void RoomSizesWindow_ClearDoorsButton_Click()
    {
        links.roomCreator.ClearDoors();
        links.general.UpdateSizes();
    }

    // Окно выбора размеров комнаты. Кнопка "Удалить последнюю точку"
    private void RoomSizesWindow_RemoveLastPointButton_Click()
    {
        links.roomCreator.RemoveLastPoint();
    }

    // Окно выбора размеров комнаты. Кнопка "Привязка к точке"
    private void RoomSizesWindow_AlignPointToPointButton_Click()
    {
        links.roomCreator.allowAlignPointToPoint = !links.roomCreator.allowAlignPointToPoint;
    }

    // Окно выбора размеров комнаты. Кнопка "Отдалить вид"
    private void RoomSizesWindow_ZoomOutButton_Click()
    {
        // 1 zooms out and -1 zooms in.
        links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);
    }

    // Окно выбора размеров комнаты. Кнопка "Приблизить вид"
    private void RoomSizesWindow_ZoomInButton_Click()
    {
        links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);
    }

    // Окно выбора размеров комнаты. Кнопка "Сброс"
    private void RoomSizesWindow_ResetButton_Click()
    {
        links.roomCreator.ResetRoom();
        ResetTextfields_wallHeights_kitchen();
    }

    // ВАННАЯ и ТУАЛЕТ
    // Окно выбора размеров комнаты. Кнопка "Готово"
    private void RoomSizesWindow_bathroom_DoneButton_Click()
    {
        if (!links.roomCreator.roomCreated)
        {
            // Walls are closed only with more than 3 points.
            if (links.roomCreator.roomPoints.Count > 3)
            {
                links.roomCreator.CloseWall(false);
            }
        }

        // Too few points, or walls that failed to close, fall back to a standard room, and the
        // self-intersect warning and drawing mode are switched off.
        if (!links.roomCreator.roomCreated)
        {
            links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(false);
            links.guiManager.onDrawRoom = false;
            links.roomCreator.CreateStandartRoom(links.roomCreator.standartRooms[9]);
        }

        // The sizes window always closes, whether the room was drawn or standard.
        links.guiManager.OpenCloseRoomSizesWindow(false);

    }

    // Окно передвижений вида сверху. Кнопка "Влево"
    private void RoomSizesLayoutWindow_ZoomLeftButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(-1, 0), links.cameraManager.camera_in);
    }

    // Окно передвижений вида сверху. Кнопка "Вправо"
    private void RoomSizesLayoutWindow_ZoomRightButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(1, 0), links.cameraManager.camera_in);
    }

    // Окно передвижений вида сверху. Кнопка "Вниз"
    private void RoomSizesLayoutWindow_ZoomDownButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(0, -1), links.cameraManager.camera_in);
    }

    // Окно передвижений вида сверху. Кнопка "Вверх"
    private void RoomSizesLayoutWindow_ZoomUpButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(0, 1), links.cameraManager.camera_in);
    }

    // Окно передвижений вида сверху. Кнопка "Центр"
    private void RoomSizesLayoutWindow_ZoomCenterButton_Click()
    {
        links.cameraManager.UpdateAllVisualSizes(true);
    }

    // Окно передвижений вида сверху. Кнопка "Отдалить вид"
    private void RoomSizesLayoutWindow_ZoomOutButton_Click()
    {
        links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);
    }

    // Окно передвижений вида сверху. Кнопка "Приблизить вид"
    private void RoomSizesLayoutWindow_ZoomInButton_Click()
    {
        links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);
    }

    // ОКНО ВВОДА ВЫСОТ СТЕН КУХНИ

    // Окно ввода высоты стен кухни. Кнопка "Далее". Общее боработчик для режимов рисования синего и крсного пути.
    private void RoomSizesWindow_kitchen_NextButton_Click()
    {
        // Кухня
        if (!links.roomCreator.roomCreated)
        {
            // With zero or one point, two points are added at (0,0,0) and (0,0,1) before the walls
            // are closed.
            if (links.roomCreator.roomPoints.Count > 1)
            {
                // Замыкание стен
                links.roomCreator.CloseWall(false);
            }
            else
            {
                // Создание двух точек по умолчанию и замыкание стен
                links.roomCreator.CreatePoint(new Vector3(0, 0, 0), String.Empty);
                links.roomCreator.CreatePoint(new Vector3(0, 0, 1), String.Empty);
                links.roomCreator.CloseWall(false);
            }
        }

        // The step always advances to tuning, even if the walls did not close.
        if (!links.roomCreator.roomCreated)
        {
            links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(false);
            links.guiManager.onDrawRoom = false;
        }

        links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.TuneWalls);
    }

    private void RoomSizesWindow_kitchen_BackButton_Click()
    {
        // Drawing is re-enabled before the step goes back to wall drawing.
        links.guiManager.onDrawRoom = true;
        links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.DrawWalls);
    }
    // Окно ввода высоты стен кухни. Кнопка "Готово"
    private void RoomSizesWindow_kitchen_DoneButton_Click()
    {
        links.guiManager.OpenCloseRoomSizesWindow(false);
    }

    // ОКНО ВВОДА ВЫСОТ ИНТЕЛЛЕКТУАЛЬНЫх СТЕН КУХНИ

    // Окно ввода высоты интеллектуальных стен кухни. Кнопка "Готово"
    private void HollowSizesWindow_DoneButton_Click(Wall _wall)
    {
        // The hollow is created before its sizes window closes.
        _wall.CreateHollow();
        links.guiManager.OpenCloseHollowSizesWindow(false);

    }
    #endregion
    #endregion WindowsActions
}
