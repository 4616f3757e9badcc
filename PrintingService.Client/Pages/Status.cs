/*
 * Shows one printer's status and its command queue on a card, with buttons to cancel all commands
 * or a single one. Each time parameters are set, Reload fetches the queue and then the status for
 * PrinterName and re-renders. Three flags (loading, isDeleting and isClearInProgress) share state
 * with the markup. They show a progress spinner and disable the cancel buttons while a request
 * runs. Both cancel handlers first ask for browser confirmation. They then set their flag, call
 * the service and reload, and on any exception they show an alert and reset the flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using PrintingService.Abstractions;
using PrintingService.Client.Services;

namespace PrintingService.Client.Pages
{
    public class Status : ComponentBase
    {
        [Parameter]
        public string PrinterName { get; set; }

        /// <summary>
        /// True while a cancel-all request runs. It disables both the Cancel All button and every
        /// row's cancel button, and it shows the spinner.
        /// </summary>
        private bool isClearInProgress = false;
        /// <summary>
        /// True while a single-command cancel runs. It disables the row buttons and shows the
        /// spinner, but it does not disable Cancel All.
        /// </summary>
        private bool isDeleting = false;

        private bool loading = false;

        private PrinterStatusInfo statusInfo;
        /// <summary>
        /// Shows "N/A" until a status has been loaded, or whenever the service returns null.
        /// </summary>
        private string printerStatus => statusInfo?.Status.ToString() ?? "N/A";
        /// <summary>
        /// Number of queue items actually received. It is compared with TotalCount to detect a
        /// truncated list, and a value of zero disables Cancel All.
        /// </summary>
        private int totalCommandsFetched = 0;

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private IPrintingManagementService PrintingManagementService { get; set; }


        /// <summary>
        /// Null until the first load finishes. The table and the truncation warning render only
        /// when it is non-null.
        /// </summary>
        PrinterDocumentsQueueResponse documentsQueue;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Class", "mb-2");
            builder.AddAttribute(3, "Outlined", true);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(5);
                card.AddAttribute(6, "CardHeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudText>(7);
                    header.AddAttribute(8, "Typo", Typo.body1);
                    header.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(10, "Status: ");
                        text.AddContent(11, printerStatus);
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudText>(13);
                    header.AddAttribute(14, "Typo", Typo.body2);
                    header.AddAttribute(15, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(16, "Commands queue");
                    }));
                    header.CloseComponent();
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(18);
                card.AddAttribute(19, "ChildContent", (RenderFragment)(content =>
                {
                    // Warns only when the server reports more commands than were returned. For
                    // example, TotalCount 250 with 100 items fetched reads "Too many documents
                    // (250) in printer queue! Only last 100 commands displayed."
                    if (documentsQueue != null && totalCommandsFetched < documentsQueue.TotalCount)
                    {
                        content.OpenComponent<MudAlert>(20);
                        content.AddAttribute(21, "Severity", Severity.Warning);
                        content.AddAttribute(22, "ChildContent", (RenderFragment)(alert =>
                        {
                            alert.AddContent(23, "Too many documents (");
                            alert.AddContent(24, $"{documentsQueue.TotalCount}");
                            alert.AddContent(25, ") in printer queue! Only last ");
                            alert.AddContent(26, totalCommandsFetched.ToString());
                            alert.AddContent(27, " commands displayed.");
                        }));
                        content.CloseComponent();
                    }

                    content.OpenComponent<MudButton>(28);
                    content.AddAttribute(29, "Variant", Variant.Outlined);
                    content.AddAttribute(30, "Size", Size.Small);
                    content.AddAttribute(31, "StartIcon", Icons.Material.Filled.ClearAll);
                    // This also disables the button before the first load and whenever the
                    // response or its Items was null, since totalCommandsFetched is then 0.
                    content.AddAttribute(32, "Disabled", isClearInProgress || totalCommandsFetched == 0);
                    content.AddAttribute(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CancelAllPrinterCommands()));
                    content.AddAttribute(34, "ChildContent", (RenderFragment)(button =>
                    {
                        button.AddContent(35, "Cancel All");
                    }));
                    content.CloseComponent();

                    // One spinner covers all three operations, so a reload that follows a cancel
                    // keeps it visible.
                    if (loading || isDeleting || isClearInProgress)
                    {
                        content.OpenElement(36, "div");
                        content.AddAttribute(37, "class", "d-flex my-2 justify-center");
                        content.OpenComponent<MudProgressCircular>(38);
                        content.AddAttribute(39, "Color", Color.Primary);
                        content.AddAttribute(40, "Size", Size.Medium);
                        content.AddAttribute(41, "Indeterminate", true);
                        content.CloseComponent();
                        content.CloseElement();
                    }

                    if (documentsQueue != null)
                    {
                        content.OpenComponent<MudTable<PrinterCommandQueueItem>>(42);
                        // The table receives the fetched items as given, and the pager in
                        // PagerContent pages through them.
                        content.AddAttribute(43, "Items", documentsQueue.Items);
                        content.AddAttribute(44, "HeaderContent", (RenderFragment)(head =>
                        {
                            head.OpenComponent<MudTh>(45);
                            head.AddAttribute(46, "Style", "width: 40%");
                            head.AddAttribute(47, "ChildContent", (RenderFragment)(th => th.AddContent(48, "Description")));
                            head.CloseComponent();

                            head.OpenComponent<MudTh>(50);
                            head.AddAttribute(51, "Style", "width: 20%");
                            head.AddAttribute(52, "ChildContent", (RenderFragment)(th => th.AddContent(53, "User")));
                            head.CloseComponent();

                            head.OpenComponent<MudTh>(55);
                            head.AddAttribute(56, "Style", "width: 30%");
                            head.AddAttribute(57, "ChildContent", (RenderFragment)(th => th.AddContent(58, "Queued")));
                            head.CloseComponent();

                            head.OpenComponent<MudTh>(60);
                            head.AddAttribute(61, "Style", "width: 10%");
                            head.CloseComponent();
                        }));
                        // The lambda receives the row's item as context and returns the fragment
                        // that builds that row's four cells.
                        content.AddAttribute(62, "RowTemplate", (RenderFragment<PrinterCommandQueueItem>)(context => row =>
                        {
                            row.OpenComponent<MudTd>(63);
                            row.AddAttribute(64, "DataLabel", "Description");
                            row.AddAttribute(65, "ChildContent", (RenderFragment)(cell => cell.AddContent(66, context.Description)));
                            row.CloseComponent();

                            row.OpenComponent<MudTd>(68);
                            row.AddAttribute(69, "DataLabel", "User");
                            row.AddAttribute(70, "ChildContent", (RenderFragment)(cell => cell.AddContent(71, context.User)));
                            row.CloseComponent();

                            row.OpenComponent<MudTd>(73);
                            row.AddAttribute(74, "DataLabel", "Queued");
                            // The "g" format gives the short date and time pattern of the current
                            // culture.
                            row.AddAttribute(75, "ChildContent", (RenderFragment)(cell => cell.AddContent(76, context.Queued.ToString("g"))));
                            row.CloseComponent();

                            row.OpenComponent<MudTd>(78);
                            row.AddAttribute(79, "DataLabel", "Position");
                            row.AddAttribute(80, "ChildContent", (RenderFragment)(cell =>
                            {
                                cell.OpenElement(81, "div");
                                cell.AddAttribute(82, "style", "display: flex; flex-flow:wrap");
                                cell.OpenComponent<MudIconButton>(83);
                                cell.AddAttribute(84, "Variant", Variant.Outlined);
                                cell.AddAttribute(85, "Size", Size.Small);
                                cell.AddAttribute(86, "Icon", Icons.Material.Filled.Clear);
                                cell.AddAttribute(87, "Disabled", isDeleting || isClearInProgress);
                                // Each row's lambda captures its own context, so the button
                                // cancels that row's command id.
                                cell.AddAttribute(88, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CancelPrinterCommand(context.PrinterCommandId)));
                                cell.CloseComponent();
                                cell.CloseElement();
                            }));
                            row.CloseComponent();
                        }));
                        content.AddAttribute(89, "PagerContent", (RenderFragment)(pager =>
                        {
                            pager.OpenComponent<MudTablePager>(90);
                            pager.CloseComponent();
                        }));
                        content.CloseComponent();
                    }
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Runs on first display and again whenever the parent sets parameters, such as a change of
        /// PrinterName.
        /// </summary>
        protected override async Task OnParametersSetAsync() => await Reload();

        /// <summary>
        /// Does nothing while PrinterName is null. The queue and the status are fetched one after
        /// the other, and the spinner stays up across both calls.
        /// </summary>
        private async Task Reload()
        {
            if (PrinterName != null)
            {
                loading = true;
                // Forces a render now, so the spinner appears while the awaits below are pending.
                StateHasChanged();

                documentsQueue = await PrintingManagementService.GetPrinterCommandQueue(PrinterName);
                // Yields 0 when either the response or its Items is null, which keeps Cancel All
                // disabled.
                totalCommandsFetched = documentsQueue?.Items?.Count() ?? 0;

                statusInfo = await PrintingManagementService.GetPrinterStatus(PrinterName);
                loading = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// As an async void method, it is not awaited by the click callback. Its exceptions
        /// therefore cannot reach the caller and are handled in the catch below.
        /// </summary>
        private async void CancelAllPrinterCommands()
        {
            try
            {
                if (PrinterName != null)
                {
                    // Calls the browser's confirm dialog through JS interop. Declining returns
                    // before any flag changes or service call.
                    if (!(await JSRuntime.InvokeAsync<bool>("confirm", "Are you sure you want to cancel all print commands?"))) { return; }
                    isClearInProgress = true;
                    // Renders before the service call so the buttons disable and the spinner shows
                    // while it runs.
                    StateHasChanged();
                    await PrintingManagementService.CancelAllPrinterCommands(PrinterName);
                    // The flag is cleared before Reload, so during the reload only the loading
                    // flag keeps the spinner up.
                    isClearInProgress = false;
                    await Reload();
                }
            }
            catch (Exception ex)
            {
                // Any failure from the confirm, the cancel or the reload ends up here. Both flags
                // are reset and a render is forced so the buttons become usable again, and the
                // queue keeps its last loaded contents.
                await JSRuntime.InvokeVoidAsync("alert", "Exception!" + Environment.NewLine + ex.Message);
                isClearInProgress = false;
                loading = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Follows the same confirm, flag, call and reload sequence as CancelAllPrinterCommands.
        /// The single id is wrapped in a one-element list for the batch cancel call.
        /// </summary>
        private async void CancelPrinterCommand(int commandId)
        {
            try
            {
                if (PrinterName != null)
                {
                    if (!(await JSRuntime.InvokeAsync<bool>("confirm", "Are you sure you want to cancel print command?"))) { return; }
                    isDeleting = true;
                    StateHasChanged();
                    await PrintingManagementService.CancelPrinterCommands(PrinterName, new List<int>() { commandId });
                    isDeleting = false;
                    await Reload();
                }
            }
            catch (Exception ex)
            {
                await JSRuntime.InvokeVoidAsync("alert", "Exception!" + Environment.NewLine + ex.Message);
                // Resets the same way as the cancel-all handler, using the flag that belongs to
                // this operation.
                isDeleting = false;
                loading = false;
                this.StateHasChanged();
            }
        }
    }
}
