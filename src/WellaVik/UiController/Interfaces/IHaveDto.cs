/*
 * Exposes a readable and replaceable data transfer object of type TDto.
 */
namespace WellaVik.UiController.Interfaces
{
    public interface IHaveDto<TDto>
    {
        TDto Dto { get; set; }
    }
}
