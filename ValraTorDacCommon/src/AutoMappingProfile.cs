/*
 * Registers the AutoMapper conversions between stored records and the snake_case DTOs, in both
 * directions where requests and responses need them. Most maps pair renamed members explicitly and
 * leave the rest to AutoMapper's name matching. The DacRecord to DacInfoDto map also depends on
 * who is asking: its object count and total size read "user_id" from the items passed into the Map
 * call. Owners and shared users get figures for every object, others only for public ones.
 */
using ValraTor.DacCommon.DacRecords;
using ValraTor.DacCommon.Dtos;
using AutoMapper;
using System.Collections.Generic;

namespace ValraTor.DacCommon;

public class AutoMappingProfile : Profile
{
    /// <summary>
    /// AutoMapper builds these maps when the profile is loaded into its configuration, so every
    /// CreateMap call runs once, before any mapping.
    /// </summary>
    public AutoMappingProfile()
    {
        // headers
        CreateMap<DacRecord, DacInfoDto>()
            .ForMember(dest => dest.created_by, opt => opt.MapFrom(src => src.Created_By))
            .ForMember(dest => dest.dac_id, opt => opt.MapFrom(src => src.DacId))
            .ForMember(dest => dest.creation_timestamp, opt => opt.MapFrom(src => src.Creation_Timestamp))
            .ForMember(dest => dest.header_downloads, opt => opt.MapFrom(src => src.Header_Downloads))
            .ForMember(dest => dest.name_is_public, opt => opt.MapFrom(src => src.IsNamePublic))
            .ForMember(dest => dest.description_is_public, opt => opt.MapFrom(src => src.IsDescriptionPublic))
            .ForMember(dest => dest.is_hosted, opt => opt.MapFrom(src => !string.IsNullOrEmpty(src.HostedStorageId)))
            .ForMember(dest => dest.required_licenses, opt => opt.MapFrom(src => src.RequiredLicenses))
            .ForMember(dest => dest.NumObjects, opt => opt.MapFrom((src, dest, destMember, context) =>
            {
                // Items exist only when the caller supplied them in the Map options; without them
                // NumObjects falls through to 0.
                if (context.TryGetItems(out Dictionary<string, object> items))
                {
                    // Once items are present, a missing "user_id" key throws, and a value that is
                    // not a string fails the cast.
                    string user_id = (string)items["user_id"]!;
                    // Owners and users the record is shared with see the full object count,
                    // private objects included.
                    if (src.Owners.Contains(user_id) || src.Shared_With.Contains(user_id))
                    {
                        return src.Objects.Count;
                    }
                    else
                    {
                        // Anyone else gets only the public objects counted; with three objects of
                        // which one is public, an outsider gets 1 and an owner 3.
                        int num = 0;
                        foreach (DacObjectRecord obj in src.Objects)
                        {
                            if (obj.IsPublic)
                            {
                                num += 1;
                            }
                        }
                        return num;
                    }
                }
                // Reached only when no items were passed, so an unidentified caller sees zero
                // objects.
                return 0;
            }))
            .ForMember(dest => dest.ObjectSize, opt => opt.MapFrom((src, dest, destMember, context) =>
            {
                // ObjectSize follows the same visibility rule as NumObjects but sums Length; with
                // a public object of 100 and a private one of 50, an owner gets 150 and others
                // 100.
                long s = 0;
                if (context.TryGetItems(out Dictionary<string, object> items))
                {
                    string user_id = (string)items["user_id"]!;
                    if (src.Owners.Contains(user_id) || src.Shared_With.Contains(user_id))
                        foreach (DacObjectRecord obj in src.Objects)
                        {
                            s += obj.Length;
                        }
                    else
                    {
                        foreach (DacObjectRecord obj in src.Objects)
                        {
                            if (obj.IsPublic)
                            {
                                s += obj.Length;
                            }
                        }
                    }
                }
                // Stays 0 when no items were passed, matching the NumObjects fallback.
                return s;
            }));
        CreateMap<AcceptInviteDto, UserRecord>();
        CreateMap<LicenseRecord, LicenseDto>();
        // License is filled from the whole source record rather than from one of its members.
        CreateMap<LicenseRecord, DacLicenseDto>()
            .ForMember(dest => dest.License, opt => opt.MapFrom(src => src));
        CreateMap<CreateLicenseDto, LicenseRecord>();
        CreateMap<LicenseDto, LicenseRecord>();
        CreateMap<TempDacRecord, DacInfoDto>();
        CreateMap<TempDacRecord, CreateStagedDacResponseDto>();
        // objects
        CreateMap<DacObjectRecord, ObjectInfoDto>()
            .ForMember(dest => dest.length, opt => opt.MapFrom(src => src.Length))
            .ForMember(dest => dest.offset, opt => opt.MapFrom(src => src.Offset))
            .ForMember(dest => dest.is_public, opt => opt.MapFrom(src => src.IsPublic))
            .ForMember(dest => dest.allow_extraction, opt => opt.MapFrom(src => src.AllowExtraction));
        //Orgs
        CreateMap<OrganizationRecord, OrgInfoDto>()
            .ForMember(dest => dest.org_id, opt => opt.MapFrom(src => src.OrgId));
        //feedback
        CreateMap<FeedbackRecord, FeedbackDto>()
            .ForMember(dest => dest.feedback_id, opt => opt.MapFrom(src => src.FeedbackId));
        // The reverse feedback map sets FeedbackId explicitly, because the DTO member is spelled
        // feedback_id.
        CreateMap<FeedbackDto, FeedbackRecord>()
            .ForMember(dest => dest.FeedbackId, opt => opt.MapFrom(src => src.feedback_id));
        CreateMap<PlatformDetails, PlatformDetailsDto>();
        CreateMap<CreateFeedbackDto, FeedbackRecord>();
        // events
        CreateMap<DacEvent, DacEventDto>()
            .ForMember(dest => dest.dac_id, opt => opt.MapFrom(src => src.DacId))
            .ForMember(dest => dest.object_id, opt => opt.MapFrom(src => src.ObjectId))
            .ForMember(dest => dest.user_id, opt => opt.MapFrom(src => src.UserId))
            .ForMember(dest => dest.event_type, opt => opt.MapFrom(src => src.EventType))
            .ForMember(dest => dest.ip_address, opt => opt.MapFrom(src => src.IpAddress))
            .ForMember(dest => dest.event_id, opt => opt.MapFrom(src => src.EventId));
        // Register requests become records through explicit pairs for the renamed members; any
        // others rely on matching names.
        CreateMap<RegisterDacDto, DacRecord>()
            .ForMember(dest => dest.OrgId, opt => opt.MapFrom(src => src.org_id))
            .ForMember(dest => dest.DacId, opt => opt.MapFrom(src => src.dac_id))
            .ForMember(dest => dest.Created_By, opt => opt.MapFrom(src => src.created_by))
            .ForMember(dest => dest.IsNamePublic, opt => opt.MapFrom(src => src.is_name_public))
            .ForMember(dest => dest.IsDescriptionPublic, opt => opt.MapFrom(src => src.is_description_public));
        // Only the visibility and extraction flags are renamed; the rest of the object
        // registration maps by name.
        CreateMap<RegisterObjectDto, DacObjectRecord>()
            .ForMember(dest => dest.IsPublic, opt => opt.MapFrom(src => src.is_public))
            .ForMember(dest => dest.AllowExtraction, opt => opt.MapFrom(src => src.allow_extraction));
        // Turns a stored record back into the registration shape, renaming the org, id and creator
        // members.
        CreateMap<DacRecord, RegisterDacDto>()
            .ForMember(dest => dest.org_id, opt => opt.MapFrom(src => src.OrgId))
            .ForMember(dest => dest.dac_id, opt => opt.MapFrom(src => src.DacId))
            .ForMember(dest => dest.created_by, opt => opt.MapFrom(src => src.Created_By));
        // No members are configured here, so only names that match by AutoMapper's rules are
        // copied.
        CreateMap<DacObjectRecord, RegisterObjectDto>();
    }
}
