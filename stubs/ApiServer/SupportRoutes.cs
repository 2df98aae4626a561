// Stand-in of the fleet server: customer support (categories, their guidance, support requests,
// the issues they open, their cancelling and rating).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/support/*, api/issue/*.</summary>
    public static class SupportRoutes
    {
        public record VehicleInfo(long VehicleID, string VehiclePlate, string VehiclePlateReplace);

        public record SupportRequestRequest(Guid UserID, int CompanyID, List<VehicleInfo> ListVehicle, string UserName, List<string> ListImageBase64,
            string FullName, string MobileNumber, int XnCode, string Code, string Description, string Source, int PartnerType, string SystemType);

        public record IssueFilterRequest(Guid UserID, int[] VehicleGroup, string SupportCategoryCode, DateTime FromDate, DateTime ToDate, int LanguageID);

        public record IssueDetailRequest(Guid IssueID, int LanguageID);

        public record IssueDeleteRequest(Guid IssueID, Guid UserID);

        public record IssueFeedbackRequest(Guid IssueID, short RatingPoint, string FeedbackContent, int AppID, Guid UserID);

        /// <summary>The message id the app reads as a refused plate.</summary>
        public const int PlateRefused = 128;

        private static string Language(int languageId) => languageId == 1 ? "vi" : "en";

        private static string StatusName(int status, int languageId)
        {
            var vi = languageId == 1;
            return status switch
            {
                1 => vi ? "Chờ xử lý" : "Waiting",
                2 => vi ? "Đang xử lý" : "In progress",
                _ => vi ? "Hoàn thành" : "Done"
            };
        }

        public static void Map(WebApplication app, FleetStore fleet, SupportStore store)
        {
            app.MapGet("/api/support/categories", (int languageId) =>
            {
                lock (store)
                {
                    return store.Categories.OrderBy(x => x.OrderNo).Select(x => new
                    {
                        x.Id,
                        x.Code,
                        Name = x.Names[Language(languageId)],
                        x.OrderNo,
                        x.IconCode,
                        x.IsChangePlate,
                        x.IsLockVehicle
                    }).ToList();
                }
            });

            app.MapGet("/api/support/details", (int categoryId, int languageId) =>
            {
                var language = Language(languageId);
                lock (store)
                {
                    return store.Details.Where(x => x.CategoryId == categoryId).OrderBy(x => x.OrderNo).Select(x => new
                    {
                        x.Id,
                        x.OrderNo,
                        Questions = x.Names[language],
                        Options = JsonSerializer.Serialize(x.Options[language].Select(o => new { ReasonName = o })),
                        Guides = x.Guides[language]
                    }).ToList();
                }
            });

            app.MapPost("/api/support/request", (SupportRequestRequest request) =>
            {
                bool known;
                lock (fleet)
                {
                    known = fleet.Users.Any(x => x.UserId == request.UserID);
                }
                lock (store)
                {
                    var category = store.Categories.FirstOrDefault(x => x.Code == request.Code);
                    if (!known || category == null || request.ListVehicle == null || request.ListVehicle.Count == 0 || string.IsNullOrWhiteSpace(request.Description))
                    {
                        return new { IsSuccess = false, MessageID = 0, Message = "Yêu cầu không hợp lệ" };
                    }
                    var plates = category.IsChangePlate
                        ? (request.ListVehicle[0].VehiclePlateReplace ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                        : Array.Empty<string>();
                    if (category.IsChangePlate && plates.Length < request.ListVehicle.Count)
                    {
                        return new { IsSuccess = false, MessageID = PlateRefused, Message = "Thiếu biển kiểm soát mới" };
                    }
                    var index = 0;
                    foreach (var vehicle in request.ListVehicle)
                    {
                        store.VehicleGroups.TryGetValue(vehicle.VehicleID.ToString(), out var groups);
                        store.Issues.Add(new SupportIssue
                        {
                            Id = Guid.NewGuid(),
                            UserId = request.UserID,
                            CategoryCode = request.Code,
                            VehicleId = vehicle.VehicleID,
                            VehiclePlate = vehicle.VehiclePlate,
                            VehiclePlateReplace = category.IsChangePlate ? plates[index] : null,
                            VehicleGroupIds = groups ?? new List<int>(),
                            Content = request.Description,
                            FullName = request.FullName,
                            MobileNumber = request.MobileNumber,
                            Images = request.ListImageBase64 ?? new List<string>(),
                            Status = 1,
                            DateRequest = DateTime.Now,
                            History = new List<SupportIssueChange> { new SupportIssueChange { Status = 1, Date = DateTime.Now } }
                        });
                        index++;
                    }
                    return new { IsSuccess = true, MessageID = 0, Message = string.Empty };
                }
            });

            app.MapPost("/api/issue/filter", (IssueFilterRequest request) =>
            {
                var language = Language(request.LanguageID);
                lock (store)
                {
                    return store.Issues
                        .Where(x => x.UserId == request.UserID && !x.Deleted)
                        .Where(x => x.DateRequest >= request.FromDate && x.DateRequest <= request.ToDate)
                        .Where(x => string.IsNullOrEmpty(request.SupportCategoryCode) || x.CategoryCode == request.SupportCategoryCode)
                        .Where(x => request.VehicleGroup == null || request.VehicleGroup.Length == 0 || x.VehicleGroupIds.Any(g => request.VehicleGroup.Contains(g)))
                        .OrderByDescending(x => x.DateRequest)
                        .Select(x => new
                        {
                            x.Id,
                            Title = store.Categories.FirstOrDefault(c => c.Code == x.CategoryCode)?.Names[language],
                            x.VehiclePlate,
                            ContentRequest = x.Content,
                            IconCode = store.Categories.FirstOrDefault(c => c.Code == x.CategoryCode)?.IconCode,
                            Status = StatusName(x.Status, request.LanguageID),
                            TicketStatus = x.Status,
                            x.DateRequest,
                            x.DueDate
                        }).ToList();
                }
            });

            app.MapPost("/api/issue/detail", (IssueDetailRequest request) =>
            {
                var language = Language(request.LanguageID);
                lock (store)
                {
                    var issue = store.Issues.FirstOrDefault(x => x.Id == request.IssueID && !x.Deleted);
                    if (issue == null)
                    {
                        return Microsoft.AspNetCore.Http.Results.NotFound();
                    }
                    return Microsoft.AspNetCore.Http.Results.Json(new
                    {
                        issue.Id,
                        SupportCategoryName = store.Categories.FirstOrDefault(c => c.Code == issue.CategoryCode)?.Names[language],
                        ContentRequest = issue.Content,
                        issue.DateRequest,
                        issue.DueDate,
                        CurrentTicketStatus = issue.Status,
                        Details = issue.History.Select(x => new { Status = StatusName(x.Status, request.LanguageID), TicketStatus = x.Status, DateChangeStatus = x.Date }).ToList(),
                        ListImage = issue.Images,
                        ReviewDetail = issue.Review ?? new SupportReview()
                    });
                }
            });

            app.MapPost("/api/issue/delete", (IssueDeleteRequest request) =>
            {
                lock (store)
                {
                    var issue = store.Issues.FirstOrDefault(x => x.Id == request.IssueID && x.UserId == request.UserID && !x.Deleted);
                    if (issue == null || issue.Status != 1)
                    {
                        return false;
                    }
                    issue.Deleted = true;
                    return true;
                }
            });

            app.MapPost("/api/issue/feedback", (IssueFeedbackRequest request) =>
            {
                lock (store)
                {
                    var issue = store.Issues.FirstOrDefault(x => x.Id == request.IssueID && x.UserId == request.UserID && !x.Deleted);
                    if (issue == null || issue.Status != 3 || request.RatingPoint < 1 || request.RatingPoint > 5 || string.IsNullOrEmpty(request.FeedbackContent))
                    {
                        return false;
                    }
                    issue.Review = new SupportReview
                    {
                        Id = issue.Review?.Id ?? Guid.NewGuid(),
                        RatingPoint = request.RatingPoint,
                        Feedback = request.FeedbackContent,
                        AppId = request.AppID
                    };
                    return true;
                }
            });
        }
    }
}
