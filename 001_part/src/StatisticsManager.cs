using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Globalization;

/// <summary>
/// Keeps usage statistics for the Terminal mode: total and active time, design projects and collection
/// views, both overall and for the current day, flushed to an XML file every statisticsSaveInterval
/// seconds.
/// </summary>
public class StatisticsManager : MonoBehaviour
{
    public Links links;
    public Statistics statistics;
    private float statisticsWriteLastTime;
    private StatisticsDay currentStatisticsDay;
    private float statisticsSaveInterval = 10; //  время периодического сохранения статистики в секундах
    private bool isFirstChangeCollection = true; //  первое изменение счётчика коллекций

    public bool onDelayTimer; //  таймер задержки
    public float delayTime; //  время задержки
    public float lastTimeDelayTimeCheck; //  время последнего отсчёта таймера задержки

    public void ProcessLateUpdate()
    {
        // Outside Terminal mode, or when saving is disabled in settings, neither the delay timer nor
        // the periodic save advances.
        if (links.guiManager.guiMode != GUIMode.Terminal || !links.settingsManager.allowSaveStatistics)
            return;

        //  таймер задержек статистики
        if (onDelayTimer)
        {
            // The delay timer accumulates real time in per-frame slices, so delayTime grows by the
            // full idle span even across many frames.
            float diffDelayTime = Time.realtimeSinceStartup - lastTimeDelayTimeCheck;
            delayTime += diffDelayTime;
            lastTimeDelayTimeCheck = Time.realtimeSinceStartup;
        }

        //  периодическое сохранение статистики
        if (Time.realtimeSinceStartup - statisticsWriteLastTime > statisticsSaveInterval)
        {
            // SaveStatistics resets statisticsWriteLastTime, so this fires at most once per
            // interval; with the default 10 it saves roughly every 10 seconds.
            SaveStatistics();
        }
    }

    //  чтение статистики
    public void LoadStatistics()
    {
        // A null result means there is no readable file; a fresh store is then built with the
        // current day already in it.
        statistics = (Statistics)Tools.LoadXml(typeof(Statistics), links.parser.statisticsFileUri);
        if (statistics == null) //  статистическое хранилище не сществует
        {
            CreateNewStatistics();
            return; //  новое статистическое хранилище имеет текущий день
        }

        // Falls back to 01-01-1900 when the stored version is missing or not in dd-MM-yyyy form,
        // which makes such a store count as older than the cutoff below and be replaced.
        DateTime statisticsVersion = new DateTime(1900, 1, 1);
        try
        {
            statisticsVersion = DateTime.ParseExact(statistics.statisticsVersion, "dd-MM-yyyy", CultureInfo.InvariantCulture);
        }
        catch { }

        // Any store stamped before this cutoff is discarded and rebuilt, losing its counters;
        // CreateNewStatistics stamps the same date, so rebuilt stores pass this check.
        if (statisticsVersion < new DateTime(2015, 01, 25)) //  установлена новая версия хранилища
        {
            CreateNewStatistics();
        }
        else
        {
            // Only the calendar day is compared, so a store loaded just after midnight gets a new
            // day entry rather than reusing yesterday's.
            currentStatisticsDay = GetDayFromStatisticsByDate(DateTime.Now);
            if (currentStatisticsDay == null) //  статистика за текущий день не найдена
            {
                AddCurrentDayToStatistics();
            }
            UpdateCollectionsInStatistics();
        }
    }

    //  запись статистики
    //  сохранение статистики по окончании сессии или раз в N секунд
    public void SaveStatistics()
    {
        // Reloading here also covers a date change during the session: the old day reference no
        // longer matches today, so LoadStatistics adds a new day and this call saves nothing; the
        // next interval saves.
        if (statistics == null || currentStatisticsDay == null || currentStatisticsDay != GetDayFromStatisticsByDate(DateTime.Now))
        {
            LoadStatistics();
            return;
        }

        //  обновление счётчиков рабочего и активного времени
        float diffTotalTime = Time.realtimeSinceStartup - statisticsWriteLastTime;
        // Active time is the elapsed wall time minus the idle time gathered by the delay timer,
        // e.g. 10 s elapsed with 4 s idle adds 6 s; delayTime above 10 makes the increment
        // negative.
        float diffActiveTime = Time.realtimeSinceStartup - statisticsWriteLastTime - delayTime;
        statistics.workTime += diffTotalTime;
        statistics.activityTime += diffActiveTime;
        currentStatisticsDay.workTime += diffTotalTime;
        currentStatisticsDay.activityTime += diffActiveTime;
        // Rounding to whole seconds after each save drops fractions every interval, so totals
        // drift from the true elapsed time by up to half a second per save.
        statistics.workTime = Mathf.Round(statistics.workTime);
        statistics.activityTime = Mathf.Round(statistics.activityTime);
        currentStatisticsDay.workTime = Mathf.Round(currentStatisticsDay.workTime);
        currentStatisticsDay.activityTime = Mathf.Round(currentStatisticsDay.activityTime);

        //  обновление процентов активности (вычисляем после обновления всех счётчиков)
        statistics.activityPercent = statistics.activityTime / statistics.workTime;
        // Computed after rounding so the ratio matches the stored values; with workTime still 0
        // the division yields NaN or infinity.
        currentStatisticsDay.activityPercent = currentStatisticsDay.activityTime / currentStatisticsDay.workTime;

        //  обновление переменных контроля времени записи статистики
        statisticsWriteLastTime = Time.realtimeSinceStartup;
        // Both clocks restart from the save moment and delayTime is cleared, so idle time is never
        // subtracted twice.
        lastTimeDelayTimeCheck = Time.realtimeSinceStartup;
        delayTime = 0;

        //  самые популярные коллекции за все время и за текущий день не определяются
        //  за все время
        statistics.bestCollection_designProjects = "отсутствует";
        // These fields are written with a fixed placeholder on every save; any other value set
        // elsewhere is overwritten.
        statistics.bestCollection_countViews = "отсутствует";

        //  за текущий день
        currentStatisticsDay.bestCollection_designProjects = "отсутствует";
        currentStatisticsDay.bestCollection_countViews = "отсутствует";

        //  запись документа
        Tools.SaveXml(statistics, links.parser.statisticsFileUri);
    }

    /// <summary>
    /// Builds a new store with the cutoff version, today's day entry and one entry per non-dummy
    /// collection across all brands.
    /// </summary>
    private void CreateNewStatistics()
    {
        //  создание нового экземпляра
        statistics = new Statistics();

        //  проставление версии
        statistics.statisticsVersion = new DateTime(2015, 01, 25).ToString("dd-MM-yyyy");

        //  добавление текущего дня
        AddCurrentDayToStatistics();

        //  добавление коллекций
        foreach (Collection collection in Parser.GetAllCollectionsForBrands(links.parser.brands))
        {
            //  отсеиваем виртуальные коллекции
            if (collection.isDummyCollection)
                continue;

            //  добавляем коллекцию в общую статистику
            StatisticsCollection statCollection = new StatisticsCollection();
            // Collections are keyed by the brand and collection name pair; duplicates in the
            // source list would produce duplicate entries here.
            statCollection.brandName = collection.brandName;
            statCollection.collectionName = collection.collectionName;
            statistics.collections.Add(statCollection);
        }
    }

    //  добавить текущий день в статистику
    private void AddCurrentDayToStatistics()
    {
        //  создаём новый день
        StatisticsDay statisticsDay = new StatisticsDay();
        statisticsDay.date = DateTime.Now.ToString("dd-MM-yyyy");

        //  добавляем его в статистику
        statistics.days.Add(statisticsDay);

        //  обновляем ссылку на текущий день
        currentStatisticsDay = statisticsDay;

        //  сбрасываем внутридневные счётчики по проектам и просмотрам для всех коллекций
        ResetCounterForAllCollections();
    }

    //  добавляем/удаляем коллекции в статистику, чтобы имена коллекций соответствовали фактической ситуации
    private void UpdateCollectionsInStatistics()
    {
        //  получаем список всех существующих коллекций
        List<Collection> allCollections = Parser.GetAllCollectionsForBrands(links.parser.brands);

        //  удаляем из хранилища статистики коллекции, которых уже нет
        for (int i = 0; i < statistics.collections.Count; i++)
        {
            // The index is stepped back after RemoveAt so the element shifted into slot i is still
            // checked.
            StatisticsCollection statisticsCollection = statistics.collections[i];

            //  выполняем поиск коллекции и удаляем, если не находим
            Collection collection = links.parser.GetCollectionByNameAndBrand(statisticsCollection.collectionName, statisticsCollection.brandName, allCollections);
            if (collection != null)
                continue;

            statistics.collections.RemoveAt(i);
            i--;
        }

        //  добавляем в хранилище статистики коллекции, которых ещё нет
        foreach (Collection collection in allCollections)
        {
            //  отсеиваем виртуальные коллекции
            if (collection.isDummyCollection)
                continue;

            // Only adds collections missing from the store, so existing counters survive a
            // catalogue refresh.
            StatisticsCollection statisticsCollection = GetCollectionFromStatisticsByName(collection.brandName, collection.collectionName);
            if (statisticsCollection != null)
                continue;

            statisticsCollection = new StatisticsCollection();
            statisticsCollection.brandName = collection.brandName;
            statisticsCollection.collectionName = collection.collectionName;
            statistics.collections.Add(statisticsCollection);
        }
    }

    /// <summary>
    /// Returns the first entry matching both brand and name, or null when none matches or no store
    /// is loaded.
    /// </summary>
    public StatisticsCollection GetCollectionFromStatisticsByName(string _brandName, string _collectionName)
    {
        StatisticsCollection statCollection = null;
        if (statistics != null)
        {
            foreach (StatisticsCollection col in statistics.collections)
            {
                if (col.brandName == _brandName && col.collectionName == _collectionName)
                {
                    statCollection = col;
                    break;
                }
            }
        }

        return statCollection;
    }

    /// <summary>
    /// Matches on year and day of year, ignoring time; a day entry whose date is not in dd-MM-yyyy
    /// form throws here.
    /// </summary>
    private StatisticsDay GetDayFromStatisticsByDate(DateTime _dateTime)
    {
        StatisticsDay statDay = null;
        foreach (StatisticsDay day in statistics.days)
        {
            // Parsing uses the invariant culture so the stored format does not depend on the
            // machine's locale.
            DateTime day_date = DateTime.ParseExact(day.date, "dd-MM-yyyy", CultureInfo.InvariantCulture);
            if (day_date.Year == _dateTime.Year && day_date.DayOfYear == _dateTime.DayOfYear)
            {
                statDay = day;
                break;
            }
        }

        return statDay;
    }

    /// <summary>
    /// Adds to both the overall and today's project counters; a negative difference lowers them.
    /// </summary>
    public void IncreaseCounterForGeneral(int _diffCounterProjects)
    {
        if (statistics != null)
        {
            statistics.countDesignProjects += _diffCounterProjects;
            currentStatisticsDay.countDesignProjects += _diffCounterProjects;
        }
    }

    /// <summary>
    /// Adjusts the overall and today's counters for one collection; collections absent from the
    /// store are ignored.
    /// </summary>
    public void IncreaseCounterForCollection(Collection _collection, int _diffCounterProjects, int _diffCounterViews)
    {
        //  пропустим первую попытку инкремента счётчика просмотров
        if (isFirstChangeCollection && _diffCounterViews != 0)
        {
            // The first call carrying a nonzero view change is swallowed once per manager
            // instance, including any project change passed with it.
            isFirstChangeCollection = false;
            return;
        }

        StatisticsCollection statCollection = GetCollectionFromStatisticsByName(_collection.brandName, _collection.collectionName);
        if (statCollection != null)
        {
            statCollection.countDesignProjects += _diffCounterProjects;
            statCollection.countDesignProjects_currentDay += _diffCounterProjects;
            statCollection.countViews += _diffCounterViews;
            statCollection.countViews_currentDay += _diffCounterViews;
        }
    }

    /// <summary>
    /// Clears only the per-day counters; the overall per-collection totals are kept.
    /// </summary>
    private void ResetCounterForAllCollections()
    {
        //  сбрасываем внутридневные счётчики по проектам и просмотрам для всех коллекций
        foreach (StatisticsCollection statCollection in statistics.collections)
        {
            statCollection.countDesignProjects_currentDay = 0;
            statCollection.countViews_currentDay = 0;
        }
    }

    //  включить/выключить таймер задержки статистики
    public void TurnDelayTimer(bool _value)
    {
        //  при включении задержки добавляем 4 минуты
        if (_value == true) 
        {
            // Each switch-on adds a flat 240 seconds to delayTime on top of the real time
            // accumulated afterwards while the timer runs.
            lastTimeDelayTimeCheck = Time.realtimeSinceStartup;
            delayTime += 240;
        }

        onDelayTimer = _value;
    }
}
