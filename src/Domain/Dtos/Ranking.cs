/*
 * Holds total points and details, once with ApiResponse's fields and once as a plain type.
 */
using Melnolix.Services.Base;

namespace Melnolix.Domain.Dtos;


public class RankingDto : ApiResponse
{
    public int TotalPontos { get; set; }
    public string Detalhes { get; set; }
}

public class RankingResponse
{
    public int TotalPontos { get; set; }
    public string Detalhes { get; set; }
}
