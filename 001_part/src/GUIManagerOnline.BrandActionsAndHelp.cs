using System.Diagnostics;
using System;
using System.IO;
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour
{
    #region layout

    // ChangeBrandWindow_BrandItem_Click
    public void ChangeBrandWindow_BrandItem_Click(Brand _brand)
    {
        // Both flag checks are independent, so if both flags are set the brand is first applied to
        // the new collection and then the move also runs. onAddCollection is left set here because
        // the rename window still needs it.
        if (links.collectionEditor.onAddCollection == true)
        {
            // изменяем для окна переименования коллекции название бренда
            links.collectionEditor.ChangeBrandForEditCollectionWindow(_brand);

            // закрываем окно смены бренда
            links.guiManager.OpenCloseChangeBrandWindow(false);

            // отркываем окно с редактированием коллекции для новой коллекции 
            links.guiManager.OpenCloseRenameCreatedCollectionWindow(true);
        }

        // Only this branch clears its own flag after acting; the create branch hands its flag on
        // to the rename window.
        if (links.collectionEditor.onMoveCollection == true)
        {
            // перемещаем коллекцию в другой бренд
            links.parser.MoveCollection(links.collectionEditor.collectionForActions_editCollection, _brand);

            // закрываем окно смены бренда
            links.guiManager.OpenCloseChangeBrandWindow(false);

            // отключаем флаг перемещения коллекции
            links.collectionEditor.onMoveCollection = false;
        }
    }

    // ChangeBrandWindow_CancelButton_Click
    public void ChangeBrandWindow_CancelButton_Click()
    {
        // отключаем флаг создания новой коллекции
        links.collectionEditor.onAddCollection = false;

        // отключаем флаг создания новой плитки, т.к. она создаётся на лету вместе с новой коллекцией
        links.collectionEditor.onAddTile = false;

        // A cancelled move of a collection ends here too.
        links.collectionEditor.onMoveCollection = false;

        // закрываем окно смены бренда
        links.guiManager.OpenCloseChangeBrandWindow(false);

    }

    // ChangeBrandWindow_AddBrand_Click
    public void ChangeBrandWindow_AddBrand_Click()
    {
        // включаем флаг создания нового бренда
        links.collectionEditor.onAddBrand = true;

        // включаем флаг создания новой коллекции, т.к. она создаётся на лету
        links.collectionEditor.onAddCollection = true;

        // включаем флаг создания новой плитки, т.к. она создаётся на лету с новой коллекцией
        links.collectionEditor.onAddTile = true;

        // закрываем окно смены бренда
        links.guiManager.OpenCloseChangeBrandWindow(false);

        // отркываем окно переименования созданого бренда
        links.guiManager.OpenCloseRenameCreatedBrandWindow(true);

    }


    // OpenReadme
    public void OpenReadme()
	{
		// On any platform other than the Windows player or editor both paths stay empty, so
		// Process.Start throws and only the message below is printed.
		string os_path_to_help = string.Empty;
		string os_path_to_programm = string.Empty;

		// The built Windows player resolves paths three folders above its data folder, where the
		// printer utility's Утилиты folder lies too.
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			DirectoryInfo dir_dataPath = new DirectoryInfo(Application.dataPath);
			// The PDF path is wrapped in quotes because it goes to the viewer as one argument
			// string and contains spaces; without them the viewer would get several broken
			// arguments.
			os_path_to_help = "\"" + dir_dataPath.Parent.Parent.Parent.FullName + General.directorySeparator + "Руководство пользователя.pdf" + "\"";
			// The program path is not quoted, because Process.Start takes the file name separately
			// from its arguments.
			os_path_to_programm = dir_dataPath.Parent.Parent.Parent.FullName +
				General.directorySeparator + "Утилиты" +
				General.directorySeparator + "Драйвер защиты" +
				General.directorySeparator + "SumatraPDF" +
				General.directorySeparator + "SumatraPDF.exe";
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			// In the editor, Application.dataPath is the project's Assets folder, so all paths are
			// resolved from folders above it.
			DirectoryInfo dir_dataPath = new DirectoryInfo(Application.dataPath);

			// Three Parent steps go up from Assets. For example, "X/A/B/Proj/Assets" gives "X/A",
			// and the PDF is expected directly inside it.
			os_path_to_help = "\""+ dir_dataPath.Parent.Parent.Parent.FullName + (General.directorySeparator + "Руководство пользователя.pdf" + "\"");

			os_path_to_programm = dir_dataPath.Parent.Parent.Parent.FullName +
				General.directorySeparator + "Утилиты" +
				General.directorySeparator + "Драйвер защиты" +
				General.directorySeparator + "SumatraPDF" +
				General.directorySeparator + "SumatraPDF.exe";
		}

		// A missing viewer or file only logs a message; the application keeps running.
		try
		{
			Process.Start(os_path_to_programm, os_path_to_help);
		}
		catch (Exception exception)
		{
			// Only the fixed part of the message is translated; the exception text is appended as
			// it is.
			print(Translator.GetString("Не удаётся открыть помощь\n") + exception.ToString());
		}
	}

    // OpenEditCollectionWindow
    public void OpenEditCollectionWindow()
    {
        // As in OpenReadme, other platforms leave this empty and the start below throws.
        string os_path_programm = string.Empty;

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // The '/' separators are replaced so the path uses the configured separator.
            os_path_programm = ("C:/Prinevel/Утилиты/Редактор коллекций/Prinevel_BaseEditor.exe").Replace("/", General.directorySeparator);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            DirectoryInfo dir_dataPath = new DirectoryInfo(Application.dataPath);

            // Resolved three folders above Assets, the same way as the manual path.
            os_path_programm = dir_dataPath.Parent.Parent.Parent.FullName +
                General.directorySeparator + "Утилиты" +
                General.directorySeparator + "Редактор коллекций" +
                General.directorySeparator + "Prinevel_BaseEditor.exe";
        }

        // This flag is set only when the start fails, so the name reads opposite to its use.
        bool b_Success = false;

        try
        {
            Process.Start(os_path_programm);
        }
        catch (Exception exception)
        {
            print(Translator.GetString("Не удалось открыть редактор коллекций\n") + exception.ToString());
            // Marking the failure here prevents the quit below, so the user stays in the
            // application after the error.
            b_Success = true;
        }

        // The application quits only when Process.Start raised no exception.
        if (b_Success == false)
        {
            // Unity ignores Application.Quit in the editor, so there the editor keeps running
            // after the collection editor opens.
            Application.Quit();
        }
    }

    #endregion
}
