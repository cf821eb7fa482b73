/*
 * Wraps a WinForms Timer so that a burst of start calls ends in a single Triggered event. Each
 * tick calls Fire, which stops the timer before raising the event, so each run fires at most once
 * and must be started again. The active flag sets what Restart and StartWithInterval do: when it
 * is true they stop the timer first, so the countdown starts over; when it is false a running
 * countdown is left alone. The parameterless constructor keeps the Timer's default interval.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>タイマーで遅らせてイベントを発生させる</summary>
public sealed class Debouncer {
    #region 変数

    /// <summary>発生イベント</summary>
    private EventHandler triggered;

    /// <summary>タイマー</summary>
    private Timer timer = new Timer();

    /// <summary>開始時にタイマーを止めてからやり直すか?</summary>
    private bool active = true;

    #endregion

    #region コンストラクタ

    /// <summary>コンストラクタ</summary>
    public Debouncer() {
        // Every tick goes through Fire, which is what makes the timer one-shot.
        timer.Tick += new EventHandler(Timer_Tick);
    }

    /// <summary>コンストラクタ</summary>
    /// <param name="interval">間隔（ミリ秒）</param>
    public Debouncer(int interval) {
        // A WinForms Timer does not accept an interval below 1 ms, so values of 0 or less are
        // raised to 1.
        timer.Interval = Math.Max(1, interval);
        timer.Tick += new EventHandler(Timer_Tick);
    }

    #endregion

    #region イベント処理

    /// <summary>発生イベントのハンドラを追加</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddTriggeredHandler(EventHandler handler) {
        // Synchronized locks on this instance, so adding and removing handlers from different
        // threads cannot overlap.
        triggered += handler;
    }

    /// <summary>発生イベントのハンドラを削除</summary>
    /// <param name="handler">ハンドラ</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveTriggeredHandler(EventHandler handler) {
        triggered -= handler;
    }

    /// <summary>発生イベント</summary>
    protected void OnTriggered() {
        // Handlers get this object as sender and null as the EventArgs, so they must not read e.
        if (triggered != null)
            triggered(this, null);
    }

    #endregion

    #region 公開メソッド

    /// <summary>やり直し設定を取得</summary>
    /// <returns>やり直すか?</returns>
    public bool GetActive() {
        return active;
    }

    /// <summary>やり直し設定を設定</summary>
    /// <param name="value">やり直すか?</param>
    public void SetActive(bool value) {
        active = value;
    }

    /// <summary>タイマーを開始する</summary>
    public void Restart() {
        // Passing -1 keeps the current interval, because StartTimer changes the interval only for
        // positive values.
        StartTimer(active, -1);
    }

    /// <summary>タイマーを開始する</summary>
    /// <param name="restart">止めてからやり直すか?</param>
    public void RestartWithFlag(bool restart) {
        StartTimer(restart, -1);
    }

    /// <summary>間隔を指定してタイマーを開始する</summary>
    /// <param name="interval">間隔（ミリ秒）、0以下は変更しない</param>
    public void StartWithInterval(int interval) {
        StartTimer(active, interval);
    }

    /// <summary>タイマーを開始する</summary>
    /// <param name="restart">止めてからやり直すか?</param>
    /// <param name="interval">間隔（ミリ秒）、0以下は変更しない</param>
    public void StartTimer(bool restart, int interval) {
        // Stopping first and then starting again resets the countdown, which is the debounce step.
        // With restart false and the timer already running, Start is skipped and the countdown
        // already in progress continues.
        if (restart) {
            timer.Stop();
        }
        // An interval of 0 or less means "keep the current one". The property is written only when
        // the value really changes.
        if (interval > 0 && interval != timer.Interval) {
            timer.Interval = interval;
        }
        if (!timer.Enabled) {
            timer.Start();
        }
    }

    /// <summary>タイマーを止めてイベントを発生させる</summary>
    public void Fire() {
        // The timer is stopped before the event is raised, so a handler that starts the timer
        // again is not cancelled by this method afterwards.
        timer.Stop();
        OnTriggered();
    }

    /// <summary>タイマーを開始する</summary>
    public void Begin() {
        timer.Start();
    }

    /// <summary>タイマーを止める</summary>
    public void Cancel() {
        timer.Stop();
    }

    #endregion

    #region 実装

    /// <summary>タイマー経過！</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント</param>
    private void Timer_Tick(object sender, EventArgs e) {
        Fire();
    }

    #endregion
}
