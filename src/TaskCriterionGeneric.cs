/*
 * A base for task criteria in which each UpdateProgress call adds one by default. Progress and
 * description texts are built from format strings with separate singular variants, chosen when the
 * value is exactly 1. SetUIStringFormats installs them, and any singular format left null falls
 * back to the plural one.
 */
using UnityEngine;

public abstract class TaskCriterionGeneric : ITaskCriterion
{
	protected CriterionChangedEvent criterionChangedHandler;
	
	public abstract void Setup(string name, float criterion, CriterionChangedEvent cce, float energyReward, float epsReward, bool firstInSession = false, float progress = 0);
	
	/// <summary>
	/// The default "{0}" format shows only the formatted number.
	/// </summary>
	protected string progressStringFormat = "{0}";
	protected string descriptionStringFormat = "{0}";
	
	protected string progressStringFormat_singular = "{0}";
	protected string descriptionStringFormat_singular = "{0}";
	
	public virtual float UpdateProgress(float currentProgress)
	{
		return currentProgress + 1;
	}
	
	public virtual string GetProgressString(float distToCompletion)
	{
		// For example, a distance of 1 uses the singular format, while 2 or 0.5 use the plural
		// one.
		if(distToCompletion != 1)
		{
			return string.Format(progressStringFormat, CustomFormatter.getFormattedFloatWithMinimumDigits(distToCompletion, 2));
		}
		return string.Format(progressStringFormat_singular, CustomFormatter.getFormattedFloatWithMinimumDigits(distToCompletion, 2));
	}
	
	public virtual string GetDescriptionString(float criterion)
	{
		if(criterion != 1)
		{
			return string.Format(descriptionStringFormat, CustomFormatter.getFormattedFloatWithMinimumDigits(criterion, 2));
		}
		return string.Format(descriptionStringFormat_singular, CustomFormatter.getFormattedFloatWithMinimumDigits(criterion, 2));
	}
	
	public virtual void SetCriterionChangedHandler(CriterionChangedEvent cce)
	{
		criterionChangedHandler = cce;
	}
	
	public virtual void UnsetCriterionChangedHandler(CriterionChangedEvent cce)
	{
		// The handler is cleared whatever handler is passed in.
		criterionChangedHandler = null;
	}
	
	public virtual void Reset()
	{
	}
	
	protected void SetUIStringFormats(string descriptionStringFormat, string progressStringFormat, string descriptionStringFormat_singular = null, string progressStringFormat_singular = null)
	{
		this.descriptionStringFormat = descriptionStringFormat;
		this.progressStringFormat = progressStringFormat;
		
		// When no singular format is given, the plural one is reused, so a value of 1 gets the
		// same wording.
		if(descriptionStringFormat_singular != null)
		{
			this.descriptionStringFormat_singular = descriptionStringFormat_singular;
		}
		else
		{
			this.descriptionStringFormat_singular = descriptionStringFormat;
		}
		
		if(progressStringFormat_singular != null)
		{
			this.progressStringFormat_singular = progressStringFormat_singular;
		}
		else
		{
			this.progressStringFormat_singular = progressStringFormat;
		}
	}
}
